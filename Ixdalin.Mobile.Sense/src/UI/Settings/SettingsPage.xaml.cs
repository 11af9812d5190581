/*
 * Code-behind that only loads its XAML markup, inheriting remaining behavior from BaseContentPage.
 */
using Ixdalin.Mobile.Core.Ui.UI;

namespace Ixdalin.Mobile.Sense.UI.Settings;

public partial class SettingsPage : BaseContentPage
{
    public SettingsPage()
    {
        InitializeComponent();
    }
}
