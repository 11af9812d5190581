using Ixdalin.Mobile.Core.Ui.UI;

namespace Ixdalin.Mobile.Sense.UI.Settings;

/// <summary>
/// Represents the change room settings page of the app.
/// </summary>
public partial class SettingsChangeRoomSettingsPage : BaseContentPage
{
    /// <summary>
    /// Constructor of SettingsChangeRoomSettingsPage.
    /// </summary>
    public SettingsChangeRoomSettingsPage()
    {
        // Loads the XAML: title bound to TxtTitle, an empty back label, and the grouped list.
        InitializeComponent();
    }
}
