/*
 * Code-behind page built on BaseContentPage whose constructor only loads its XAML-defined layout.
 */
using Ixdalin.Mobile.Sense.Controls;
using Ixdalin.Mobile.Core.Ui.UI;
using Prism.Navigation;

namespace Ixdalin.Mobile.Sense.UI.Settings;

public partial class SettingsChooseZoneIconPage : BaseContentPage
{
	public SettingsChooseZoneIconPage()
	{
		InitializeComponent();
	}
}
