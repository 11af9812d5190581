/*
 * Settings page code-behind whose layout is defined in XAML.
 */
using Ixdalin.Mobile.Core.Ui.UI;

namespace Ixdalin.Mobile.Sense.UI.Settings
{
    public partial class SettingsDeviceWifiConfigurationPage : BaseContentPage
    {
        public SettingsDeviceWifiConfigurationPage()
        {
            // Builds the XAML-defined controls before anything uses them.
            this.InitializeComponent();
        }
    }
}
