/*
 * Code-behind page whose only behavior is loading its compiled XAML markup.
 */
using Ixdalin.Mobile.Core.Ui.UI;

namespace Ixdalin.Mobile.Sense.UI.Settings;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class SettingsVentilationSensorSetupPage : BaseContentPage
{
    public SettingsVentilationSensorSetupPage()
    {
        // Builds the controls declared in the page's XAML.
        InitializeComponent();
    }
}
