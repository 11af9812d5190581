/*
 * Code-behind for a setup page whose XAML layout is compiled at build time.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace Ixdalin.Mobile.Sense.UI.Setup;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class SetupCantActivateAuthorisationPage : SetupBasePage
{
    public SetupCantActivateAuthorisationPage()
    {
        // Builds the XAML-declared controls; named elements stay null until this runs.
        InitializeComponent();
    }
}
