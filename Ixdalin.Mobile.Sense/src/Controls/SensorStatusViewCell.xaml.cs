/*
 * MAUI content view code-behind; its XAML is compiled at build time.
 */
using Microsoft.Maui.Controls.Xaml;

namespace Ixdalin.Mobile.Sense.Controls;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class SensorStatusViewCell : ContentView
{
    public SensorStatusViewCell()
    {
        // Builds the child controls declared in the XAML.
        InitializeComponent();
    }
}
