using Microsoft.Maui.Controls;

namespace Ixdalin.Mobile.Core.Ui.UI
{
    /// <summary>
    /// Common base of the app's content pages, so platform handlers and navigation code can tell
    /// them apart from other pages.
    /// </summary>
    public class BaseContentPage : ContentPage
    {
    }
}
