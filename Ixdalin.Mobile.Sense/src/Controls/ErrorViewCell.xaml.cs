/*
 * Code-behind for a view with no logic; its constructor just loads the compiled XAML layout.
 */
using Microsoft.Maui.Controls.Xaml;
using Ixdalin.Mobile.Sense.Constants;

namespace Ixdalin.Mobile.Sense.Controls;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class ErrorViewCell : ContentView
{
    public ErrorViewCell()
    {
        InitializeComponent();
    }
}
