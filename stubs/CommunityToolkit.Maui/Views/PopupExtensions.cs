// Stand-in for CommunityToolkit.Maui: showing a popup over the page that is visible on a page.
using Microsoft.Maui.Controls;

namespace CommunityToolkit.Maui.Views;

public static class PopupExtensions
{
    /// <summary>
    /// Shows the popup over the page that is visible inside <paramref name="page"/> (the top modal page,
    /// the current page of a navigation page, the detail of a flyout page, the selected tab), then raises
    /// <see cref="Popup.Opened"/>.
    /// </summary>
    public static void ShowPopup<TPopup>(this Page page, TPopup popup) where TPopup : Popup
    {
        popup.Open(GetCurrentPage(page));
    }

    private static Page GetCurrentPage(Page page)
    {
        if (page.Navigation.ModalStack.Count > 0)
        {
            page = page.Navigation.ModalStack[^1];
        }

        return page switch
        {
            FlyoutPage flyout when flyout.Detail is not null => GetCurrentPage(flyout.Detail),
            NavigationPage navigation when navigation.CurrentPage is not null => GetCurrentPage(navigation.CurrentPage),
            TabbedPage tabbed when tabbed.CurrentPage is not null => GetCurrentPage(tabbed.CurrentPage),
            _ => page,
        };
    }
}
