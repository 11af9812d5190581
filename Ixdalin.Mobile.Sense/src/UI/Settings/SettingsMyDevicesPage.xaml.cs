/*
 * Code-behind whose constructor only builds the page's XAML-declared layout through
 * InitializeComponent.
 */
using Ixdalin.Mobile.Core.Ui.UI;

namespace Ixdalin.Mobile.Sense.UI.Settings;

public partial class SettingsMyDevicesPage : BaseContentPage
{
    public SettingsMyDevicesPage()
    {
        InitializeComponent();
    }
}
