/*
 * XAML page code-behind whose constructor only builds the markup-declared interface.
 */
using Ixdalin.Mobile.Core.Ui.UI;

namespace Ixdalin.Mobile.Sense.UI.Settings;

public partial class SettingsChangeUnitsPage : BaseContentPage
{
    public SettingsChangeUnitsPage()
    {
        InitializeComponent();
    }
}
