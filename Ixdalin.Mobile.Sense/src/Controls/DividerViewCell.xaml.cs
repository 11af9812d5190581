/*
 * Code-behind for a view whose entire layout comes from its build-time-compiled XAML markup.
 */
using Microsoft.Maui.Controls.Xaml;
using Ixdalin.Mobile.Sense.Constants;

namespace Ixdalin.Mobile.Sense.Controls;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class DividerViewCell : ContentView
{
    public DividerViewCell()
    {
        InitializeComponent();
    }
}
