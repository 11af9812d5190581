/*
 * Contract for showing and hiding a loading page with an optional message, and for showing and
 * hiding a content page.
 */
using Microsoft.Maui.Controls;

namespace Ixdalin.Mobile.Core.Ui.Managers
{
    public interface IPopupPageManager
    {
        void ShowLoadingPage(string message = null);

        void HideLoadingPage();

        void ShowContentPage(ContentPage page);

        void HidePage();
    }
}
