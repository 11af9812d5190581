/*
 * Code-behind for a page derived from ModalContentPage, whose content comes from its
 * build-time-compiled XAML.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Ixdalin.Mobile.Sense.Controls;

namespace Ixdalin.Mobile.Sense.UI.Settings;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class SettingsVentilationSetupPage : ModalContentPage
{
    public SettingsVentilationSetupPage()
    {
        // Builds the XAML-declared controls, so named elements stay null until this call runs.
        InitializeComponent();
    }
}
