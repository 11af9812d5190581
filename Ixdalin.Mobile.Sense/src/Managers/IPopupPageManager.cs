using CommunityToolkit.Maui.Views;
using Microsoft.Maui.Controls;

namespace Ixdalin.Mobile.Sense.Managers;

/// <summary>
/// The core popup manager plus the Sense popups: a page's content shown as a popup, and a toolkit
/// popup, each optionally closed by the back button.
/// </summary>
public interface IPopupPageManager : Core.Ui.Managers.IPopupPageManager
{
    void ShowContentPage(ContentPage page, bool closeOnBackButton);

    void ShowContentPopup(Popup popup, bool closeOnBackButton);
}
