/*
 * XAML page code-behind; the constructor only loads the declared layout.
 */
using Ixdalin.Mobile.Core.Ui.UI;

namespace Ixdalin.Mobile.Sense.UI.Settings;

public partial class SettingsChangeLanguagePage : BaseContentPage
{
    public SettingsChangeLanguagePage()
    {
        InitializeComponent();
    }
}
