/*
 * MAUI page code-behind whose XAML layout is compiled at build time and loaded on construction.
 */
using Microsoft.Maui.Controls.Xaml;
using Ixdalin.Mobile.Core.Ui.UI;

namespace Ixdalin.Mobile.Sense.UI.Settings
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsDeviceDetailsPage : BaseContentPage
    {
        public SettingsDeviceDetailsPage()
        {
            // Builds the XAML-declared controls; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
