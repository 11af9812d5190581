/*
 * Modal page with no logic of its own; its layout comes from markup.
 */
using Ixdalin.Mobile.Sense.Controls;

namespace Ixdalin.Mobile.Sense.UI.Settings
{
    public partial class SettingsHealthboxGoInstallationDetailsPage : ModalContentPage
    {
        public SettingsHealthboxGoInstallationDetailsPage()
        {
            // Builds the controls declared in markup.
            InitializeComponent();
        }
    }
}
