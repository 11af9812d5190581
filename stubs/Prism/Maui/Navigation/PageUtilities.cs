// Stand-in for Prism's page helpers: creating a page with its view model and navigation service, and calling the lifecycle interfaces on a page and its view model.
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Prism.AppModel;
using Prism.Common;
using Prism.Ioc;

namespace Prism.Navigation;

internal static class PageUtilities
{
    /// <summary>
    /// Gives the page its own navigation service (resolved with an accessor pointing at the page), sets the
    /// registered view model (resolved with that navigation service) as BindingContext and forwards the
    /// page's Appearing/Disappearing to IPageLifecycleAware.
    /// </summary>
    internal static void SetupPage(IContainerProvider container, Page page)
    {
        var pageAccessor = new PageAccessor { Page = page };
        var navigationService = (INavigationService)container.Resolve(typeof(INavigationService), (typeof(IPageAccessor), (object)pageAccessor));
        Xaml.Navigation.SetNavigationService(page, navigationService);

        var viewModelType = PageNavigationRegistry.FindViewModelType(page.GetType());
        if (viewModelType is not null)
        {
            page.BindingContext = container.Resolve(viewModelType,
                (typeof(INavigationService), navigationService),
                (typeof(IPageAccessor), pageAccessor));
        }

        page.Appearing += OnAppearing;
        page.Disappearing += OnDisappearing;
    }

    private static void OnAppearing(object? sender, EventArgs e) =>
        InvokeViewAndViewModelAction<IPageLifecycleAware>(sender, aware => aware.OnAppearing());

    private static void OnDisappearing(object? sender, EventArgs e) =>
        InvokeViewAndViewModelAction<IPageLifecycleAware>(sender, aware => aware.OnDisappearing());

    internal static void InvokeViewAndViewModelAction<T>(object? view, Action<T> action) where T : class
    {
        if (view is T viewAsT)
        {
            action(viewAsT);
        }

        if (view is BindableObject { BindingContext: T viewModel } bindable && !ReferenceEquals(viewModel, view) && !IsInherited(bindable))
        {
            action(viewModel);
        }
    }

    /// <summary>A binding context that only flows down from the parent (a NavigationPage inside a FlyoutPage) belongs to the parent.</summary>
    private static bool IsInherited(BindableObject bindable) =>
        bindable is Element { Parent: BindableObject parent } && ReferenceEquals(parent.BindingContext, bindable.BindingContext);

    internal static async Task OnInitializedAsync(Page page, INavigationParameters parameters)
    {
        InvokeViewAndViewModelAction<IInitialize>(page, aware => aware.Initialize(parameters));
        if (page is IInitializeAsync pageAsync)
        {
            await pageAsync.InitializeAsync(parameters);
        }

        if (page.BindingContext is IInitializeAsync viewModelAsync && !ReferenceEquals(viewModelAsync, page) && !IsInherited(page))
        {
            await viewModelAsync.InitializeAsync(parameters);
        }
    }

    internal static void OnNavigatedFrom(Page? page, INavigationParameters parameters) =>
        InvokeViewAndViewModelAction<INavigatedAware>(page, aware => aware.OnNavigatedFrom(parameters));

    internal static void OnNavigatedTo(Page? page, INavigationParameters parameters) =>
        InvokeViewAndViewModelAction<INavigatedAware>(page, aware => aware.OnNavigatedTo(parameters));

    /// <summary>Destroys the pages a container holds (last first), then the page and its view model, and unbinds it.</summary>
    internal static void DestroyPage(Page? page)
    {
        switch (page)
        {
            case null:
                return;
            case FlyoutPage flyout:
                DestroyPage(flyout.Flyout);
                DestroyPage(flyout.Detail);
                break;
            case TabbedPage tabbed:
                foreach (var child in tabbed.Children.Reverse())
                {
                    DestroyPage(child);
                }

                break;
            case NavigationPage navigation:
                foreach (var child in navigation.Navigation.NavigationStack.Reverse())
                {
                    DestroyPage(child);
                }

                break;
        }

        InvokeViewAndViewModelAction<IDestructible>(page, destructible => destructible.Destroy());
        page.Appearing -= OnAppearing;
        page.Disappearing -= OnDisappearing;
        page.Behaviors.Clear();
        page.BindingContext = null;
    }

    /// <summary>The page a person sees inside <paramref name="page"/>: the detail of a flyout, the selected tab, the top of a navigation stack.</summary>
    internal static Page? GetVisiblePage(Page? page) => page switch
    {
        FlyoutPage flyout when flyout.Detail is not null => GetVisiblePage(flyout.Detail),
        TabbedPage tabbed when tabbed.CurrentPage is not null => GetVisiblePage(tabbed.CurrentPage),
        NavigationPage navigation when navigation.CurrentPage is not null => GetVisiblePage(navigation.CurrentPage),
        _ => page,
    };

    internal static bool HasNavigationPageParent(Page? page, out NavigationPage? navigationPage)
    {
        navigationPage = page?.Parent switch
        {
            NavigationPage parent => parent,
            TabbedPage { Parent: NavigationPage grandParent } => grandParent,
            _ => null,
        };
        return navigationPage is not null;
    }

    /// <summary>The application's window (the one being created while MAUI does not list it yet).</summary>
    internal static Window? GetWindow(IApplication? application) =>
        (application as Application)?.Windows.FirstOrDefault() ?? PrismWindow.Creating;

    /// <summary>The page of the application's window (the application's main page where it has no window).</summary>
    internal static Page? GetRootPage(IApplication? application) =>
        GetWindow(application)?.Page ?? (application as Application)?.MainPage;

    internal static bool IsContainer(Page page) => page is NavigationPage or FlyoutPage or TabbedPage;
}
