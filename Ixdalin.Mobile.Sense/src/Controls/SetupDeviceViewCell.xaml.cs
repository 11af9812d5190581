/*
 * Content view whose layout is loaded from its build-compiled XAML.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace Ixdalin.Mobile.Sense.Controls;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class SetupDeviceViewCell : ContentView
{
    public SetupDeviceViewCell()
    {
        // Loads the XAML layout; without it the view shows nothing.
        InitializeComponent();
    }
}
