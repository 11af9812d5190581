/*
 * Code-behind page built on ModalContentPage; constructing it only loads its XAML layout.
 */
using Ixdalin.Mobile.Sense.Controls;

namespace Ixdalin.Mobile.Sense.UI.Settings;

public partial class SettingsWavesInstallationDetailsPage : ModalContentPage
{
	public SettingsWavesInstallationDetailsPage()
	{
		InitializeComponent();
	}
}
