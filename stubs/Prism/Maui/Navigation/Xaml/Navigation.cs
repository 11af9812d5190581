// Stand-in for Prism.Navigation.Xaml.Navigation: the navigation service a page carries.
using Microsoft.Maui.Controls;
using Prism.Ioc;

namespace Prism.Navigation.Xaml;

public static class Navigation
{
    private static readonly BindableProperty NavigationServiceProperty =
        BindableProperty.CreateAttached("NavigationService", typeof(INavigationService), typeof(Navigation), null);

    /// <summary>
    /// The page's navigation service: the one navigation created the page with, or (for a page made
    /// otherwise) a new one from the container, which navigates from this page.
    /// </summary>
    public static INavigationService GetNavigationService(Page page)
    {
        if (page.GetValue(NavigationServiceProperty) is not INavigationService navigationService)
        {
            navigationService = (INavigationService)ContainerLocator.Container.Resolve(typeof(INavigationService),
                (typeof(Prism.Common.IPageAccessor), (object)new Prism.Common.PageAccessor { Page = page }));
            SetNavigationService(page, navigationService);
        }

        return navigationService;
    }

    internal static void SetNavigationService(Page page, INavigationService navigationService) =>
        page.SetValue(NavigationServiceProperty, navigationService);
}
