using Ixdalin.Mobile.Sense.Controls;
using Ixdalin.Mobile.Sense.Resources.Resources;
using Ixdalin.Mobile.Sense.ViewModels.Settings.Waves;

namespace Ixdalin.Mobile.Sense.UI.Settings;

public partial class SettingsWavesInstallationDetailsPage : ModalContentPage
{
	public SettingsWavesInstallationDetailsPage()
	{
		// Loads the XAML; the title bar's close action binds to CommandClose.
		InitializeComponent();
	}
}
