// Stand-in for Prism.Controls.PrismNavigationPage: a NavigationPage whose back button goes back through Prism navigation.
using Microsoft.Maui.Controls;

namespace Prism.Controls;

public class PrismNavigationPage : NavigationPage
{
    public PrismNavigationPage()
    {
    }

    public PrismNavigationPage(Page page)
        : base(page)
    {
    }

    /// <summary>
    /// The current page handles the back button first; otherwise its navigation service goes back, so the
    /// pages and view models are told (INavigatedAware, IDestructible). On the application's first page
    /// nothing is handled.
    /// </summary>
    protected override bool OnBackButtonPressed()
    {
        var currentPage = CurrentPage;
        if (currentPage is null)
        {
            return false;
        }

        if (currentPage.SendBackButtonPressed())
        {
            return true;
        }

        if (currentPage == RootPage && !Navigation.ModalStack.Contains(this))
        {
            return false;
        }

        _ = Prism.Navigation.Xaml.Navigation.GetNavigationService(currentPage).GoBackAsync();
        return true;
    }
}
