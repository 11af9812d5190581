// Stand-in for Prism.Navigation.PageNavigationService: navigation over MAUI pages (NavigationPage push/pop, FlyoutPage detail, modal pages) by URI segments.
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Prism.Common;
using Prism.Events;
using Prism.Ioc;

namespace Prism.Navigation;

/// <summary>
/// Navigates from the page of its <see cref="IPageAccessor"/> (the window's page when it has none).
/// Each segment of a URI names a page registered for navigation; a segment is created as a page and
/// pushed onto the page before it: inside a NavigationPage it is pushed onto the stack, elsewhere it is
/// pushed modally ("useModalNavigation" in the parameters or the segment's query decides otherwise),
/// after a FlyoutPage it becomes the detail, and an absolute URI replaces the window's page. "../"
/// removes the current page from its NavigationPage. Pages and their view models are told of the
/// navigation through IInitialize, IInitializeAsync, INavigatedAware and IDestructible.
/// </summary>
public class PageNavigationService : INavigationService
{
    internal const string RemovePageRelativePath = "../";
    internal const string RemovePageInstruction = "__RemovePage/";
    internal const string RemovePageSegment = "__RemovePage";

    /// <summary>True while a navigation service pops a modal page, so the window tells its pops from the device's back button.</summary>
    internal static bool PoppingModal { get; private set; }

    protected readonly IContainerProvider _container;
    protected readonly IApplication _application;
    /// <summary>
    /// The aggregator is kept but never used in this stub, unlike Prism's service, which publishes
    /// a NavigationRequestEvent through it for each navigate and go-back request.
    /// </summary>
    protected readonly IEventAggregator _eventAggregator;
    protected readonly IPageAccessor _pageAccessor;

    public PageNavigationService(IContainerProvider container, IApplication application, IEventAggregator eventAggregator, IPageAccessor pageAccessor)
    {
        _container = container;
        _application = application;
        _eventAggregator = eventAggregator;
        _pageAccessor = pageAccessor;
    }

    /// <summary>The page shown by the application's window.</summary>
    protected Page? RootPage => PageUtilities.GetRootPage(_application);

    public Task<INavigationResult> NavigateAsync(string name) => NavigateAsync(name, null);

    public virtual async Task<INavigationResult> NavigateAsync(string name, INavigationParameters? parameters)
    {
        try
        {
            if (name.StartsWith(RemovePageRelativePath, StringComparison.Ordinal))
            {
                name = name.Replace(RemovePageRelativePath, RemovePageInstruction);
            }

            var uri = UriParsingHelper.Parse(name);
            var segments = UriParsingHelper.GetUriSegments(uri);
            await ProcessNavigation(uri.IsAbsoluteUri ? null : GetCurrentPage(), segments, parameters ?? new NavigationParameters(), null, true);
            return new NavigationResult();
        }
        catch (Exception exception)
        {
            return new NavigationResult(exception);
        }
    }

    public Task<INavigationResult> GoBackAsync() => GoBackAsync(null);

    /// <summary>Pops the current page; "useModalNavigation" and "animated" in the parameters are honoured.</summary>
    public virtual async Task<INavigationResult> GoBackAsync(INavigationParameters? parameters)
    {
        try
        {
            parameters ??= new NavigationParameters();
            var page = GetCurrentPage() ?? throw new NavigationException(NavigationException.CannotPopApplicationMainPage);
            if (IsRoot(RootPage, page))
            {
                throw new NavigationException(NavigationException.CannotPopApplicationMainPage, page);
            }

            bool? useModalNavigation = parameters.ContainsKey(KnownNavigationParameters.UseModalNavigation)
                ? parameters.GetValue<bool>(KnownNavigationParameters.UseModalNavigation)
                : null;
            var useModal = UseModalGoBack(page, useModalNavigation);
            var backParameters = CreateParameters(null, parameters, NavigationMode.Back);
            var previousPage = GetOnNavigatedToTarget(page, useModal);
            var poppedPage = await DoPop(page.Navigation, useModal, GetAnimated(parameters));
            if (poppedPage is null)
            {
                throw new NavigationException(NavigationException.CannotPopApplicationMainPage, page);
            }

            PageUtilities.OnNavigatedFrom(page, backParameters);
            PageUtilities.OnNavigatedTo(previousPage, backParameters);
            PageUtilities.DestroyPage(poppedPage);
            return new NavigationResult();
        }
        catch (Exception exception)
        {
            return new NavigationResult(exception);
        }
    }

    /// <summary>Pops every page of the current NavigationPage above its root page.</summary>
    public virtual async Task<INavigationResult> GoBackToRootAsync(INavigationParameters? parameters)
    {
        try
        {
            var page = GetCurrentPage() ?? throw new NavigationException(NavigationException.CannotPopApplicationMainPage);
            var backParameters = CreateParameters(null, parameters, NavigationMode.Back);
            var pagesToDestroy = page.Navigation.NavigationStack.Reverse().ToList();
            var root = pagesToDestroy[^1];
            pagesToDestroy.Remove(root);
            await page.Navigation.PopToRootAsync(GetAnimated(parameters));
            foreach (var destroyPage in pagesToDestroy)
            {
                PageUtilities.OnNavigatedFrom(destroyPage, backParameters);
                PageUtilities.DestroyPage(destroyPage);
            }

            PageUtilities.OnNavigatedTo(root, backParameters);
            return new NavigationResult();
        }
        catch (Exception exception)
        {
            return new NavigationResult(exception);
        }
    }

    /// <summary>
    /// Goes back to the last page registered as <paramref name="name"/>: modal pages above the
    /// NavigationPage that holds it are popped, then the pages above it on that stack.
    /// </summary>
    public virtual async Task<INavigationResult> GoBackToAsync(string name, INavigationParameters? parameters)
    {
        try
        {
            var registration = PageNavigationRegistry.Find(name) ?? throw new NavigationException(NavigationException.NoPageIsRegistered);
            var page = GetCurrentPage() ?? throw new NavigationException(NavigationException.GoBackToPageNotFound);
            var animated = GetAnimated(parameters);
            var backParameters = CreateParameters(null, parameters, NavigationMode.Back);

            var layers = new List<Page?> { RootPage };
            layers.AddRange(page.Navigation.ModalStack);
            var layerIndex = layers.FindLastIndex(layer => FindInStack(layer, registration.ViewType) is not null);
            if (layerIndex < 0)
            {
                throw new NavigationException(NavigationException.GoBackToPageNotFound, page);
            }

            var leftPage = PageUtilities.GetVisiblePage(layers[^1]);
            var windowNavigation = RootPage?.Navigation ?? page.Navigation;
            var pagesToDestroy = new List<Page>();
            for (var i = layers.Count - 1; i > layerIndex; i--)
            {
                pagesToDestroy.Add(await DoPop(windowNavigation, true, animated));
            }

            var target = FindInStack(layers[layerIndex], registration.ViewType)!;
            var stack = target.Navigation.NavigationStack;
            var above = stack.Skip(stack.ToList().IndexOf(target) + 1).ToList();
            foreach (var removed in above.Take(above.Count - 1))
            {
                target.Navigation.RemovePage(removed);
                pagesToDestroy.Add(removed);
            }

            if (above.Count > 0)
            {
                pagesToDestroy.Add(await DoPop(target.Navigation, false, animated));
            }

            PageUtilities.OnNavigatedFrom(leftPage, backParameters);
            PageUtilities.OnNavigatedTo(target, backParameters);
            foreach (var destroyPage in pagesToDestroy.AsEnumerable().Reverse())
            {
                PageUtilities.DestroyPage(destroyPage);
            }

            return new NavigationResult();
        }
        catch (Exception exception)
        {
            return new NavigationResult(exception);
        }
    }

    protected virtual Task ProcessNavigation(Page currentPage, Queue<string> segments, INavigationParameters parameters, bool? useModalNavigation, bool animated)
    {
        if (segments.Count == 0)
        {
            return Task.CompletedTask;
        }

        var nextSegment = segments.Dequeue();
        var segmentParameters = UriParsingHelper.GetSegmentParameters(nextSegment);
        if (segmentParameters.ContainsKey(KnownNavigationParameters.UseModalNavigation))
        {
            useModalNavigation = segmentParameters.GetValue<bool>(KnownNavigationParameters.UseModalNavigation);
        }
        else if (parameters.ContainsKey(KnownNavigationParameters.UseModalNavigation))
        {
            useModalNavigation = parameters.GetValue<bool>(KnownNavigationParameters.UseModalNavigation);
        }

        if (parameters.ContainsKey(KnownNavigationParameters.Animated))
        {
            animated = parameters.GetValue<bool>(KnownNavigationParameters.Animated);
        }
        else if (segmentParameters.ContainsKey(KnownNavigationParameters.Animated))
        {
            animated = segmentParameters.GetValue<bool>(KnownNavigationParameters.Animated);
        }

        if (nextSegment == RemovePageSegment)
        {
            return ProcessNavigationForRemovePageSegments(currentPage, nextSegment, segments, parameters, useModalNavigation, animated);
        }

        return currentPage switch
        {
            null => ProcessNavigationForRootPage(nextSegment, segments, parameters, useModalNavigation, animated),
            ContentPage => ProcessNavigationForContentPage(currentPage, nextSegment, segments, parameters, useModalNavigation, animated),
            NavigationPage navigationPage => ProcessNavigationForNavigationPage(navigationPage, nextSegment, segments, parameters, useModalNavigation, animated),
            TabbedPage tabbedPage => ProcessNavigationForTabbedPage(tabbedPage, nextSegment, segments, parameters, useModalNavigation, animated),
            FlyoutPage flyoutPage => ProcessNavigationForFlyoutPage(flyoutPage, nextSegment, segments, parameters, useModalNavigation, animated),
            _ => Task.CompletedTask,
        };
    }

    /// <summary>
    /// "../" segments: each removes one more page of the current NavigationPage; followed by a page name the
    /// new page is pushed first and the pages removed after, with nothing after them the navigation goes back.
    /// </summary>
    protected virtual async Task ProcessNavigationForRemovePageSegments(Page currentPage, string nextSegment, Queue<string> segments, INavigationParameters parameters, bool? useModalNavigation, bool animated)
    {
        if (currentPage?.Parent is not NavigationPage navigationPage)
        {
            throw new NavigationException(NavigationException.RelativeNavigationRequiresNavigationPage, currentPage);
        }

        var stack = navigationPage.Navigation.NavigationStack;
        var currentIndex = stack.Count - 1;
        var pagesToRemove = new List<Page>();
        if (segments.All(segment => segment == RemovePageSegment))
        {
            while (segments.Count > 0)
            {
                segments.Dequeue();
                pagesToRemove.Add(stack[--currentIndex]);
            }

            RemovePagesFromNavigationPage(navigationPage, pagesToRemove);
            var result = await GoBackAsync(parameters);
            if (result.Exception is not null)
            {
                throw result.Exception;
            }

            return;
        }

        pagesToRemove.Add(currentPage);
        while (segments.Peek() == RemovePageSegment)
        {
            segments.Dequeue();
            pagesToRemove.Add(stack[--currentIndex]);
        }

        await ProcessNavigation(currentPage, segments, parameters, useModalNavigation, animated);
        RemovePagesFromNavigationPage(navigationPage, pagesToRemove);
    }

    /// <summary>The first segment of an absolute URI: the page becomes the window's page; the pages it replaces are destroyed.</summary>
    protected virtual async Task ProcessNavigationForRootPage(string nextSegment, Queue<string> segments, INavigationParameters parameters, bool? useModalNavigation, bool animated)
    {
        var nextPage = CreatePageFromSegment(nextSegment);
        var oldRoot = RootPage;
        var oldModals = oldRoot?.Navigation.ModalStack.ToList() ?? new List<Page>();
        var leftPage = PageUtilities.GetVisiblePage(oldModals.Count > 0 ? oldModals[^1] : oldRoot);

        await PushPage(leftPage, null, nextSegment, nextPage, segments, parameters, useModalNavigation, animated);

        foreach (var modal in oldModals.AsEnumerable().Reverse())
        {
            PageUtilities.DestroyPage(modal);
        }

        if (oldRoot is not null && oldRoot != nextPage)
        {
            PageUtilities.DestroyPage(oldRoot);
        }
    }

    protected virtual Task ProcessNavigationForContentPage(Page currentPage, string nextSegment, Queue<string> segments, INavigationParameters parameters, bool? useModalNavigation, bool animated)
    {
        var nextPage = CreatePageFromSegment(nextSegment);
        return PushPage(currentPage, currentPage, nextSegment, nextPage, segments, parameters, useModalNavigation, animated);
    }

    /// <summary>
    /// Into a NavigationPage: its stack is cleared down to the root; a root of the named type is kept
    /// (and navigated to again), otherwise the new page is pushed and replaces the old root.
    /// </summary>
    protected virtual async Task ProcessNavigationForNavigationPage(NavigationPage currentPage, string nextSegment, Queue<string> segments, INavigationParameters parameters, bool? useModalNavigation, bool animated)
    {
        var stack = currentPage.Navigation.NavigationStack;
        if (stack.Count == 0)
        {
            await PushPage(currentPage, currentPage, nextSegment, CreatePageFromSegment(nextSegment), segments, parameters, false, animated);
            return;
        }

        var pagesToDestroy = stack.Reverse().ToList();
        var leftPage = currentPage.CurrentPage;
        await currentPage.Navigation.PopToRootAsync(false);
        var root = currentPage.RootPage;
        pagesToDestroy.Remove(root);

        if (root.GetType() == PageNavigationRegistry.Find(UriParsingHelper.GetSegmentName(nextSegment))?.ViewType)
        {
            await DoNavigateAction(leftPage == root ? null : leftPage, nextSegment, root, parameters);
            await ProcessNavigation(root, segments, parameters, false, animated);
        }
        else
        {
            await PushPage(leftPage, currentPage, nextSegment, CreatePageFromSegment(nextSegment), segments, parameters, false, animated);
            currentPage.Navigation.RemovePage(root);
            pagesToDestroy.Add(root);
        }

        foreach (var destroyPage in pagesToDestroy)
        {
            PageUtilities.DestroyPage(destroyPage);
        }
    }

    protected virtual Task ProcessNavigationForTabbedPage(TabbedPage currentPage, string nextSegment, Queue<string> segments, INavigationParameters parameters, bool? useModalNavigation, bool animated)
    {
        var nextPage = CreatePageFromSegment(nextSegment);
        return PushPage(currentPage, currentPage, nextSegment, nextPage, segments, parameters, useModalNavigation, animated);
    }

    /// <summary>
    /// After a FlyoutPage the page becomes its detail (a detail NavigationPage already showing the page
    /// named next is kept); pushed modally when asked to. The flyout is closed afterwards.
    /// </summary>
    protected virtual async Task ProcessNavigationForFlyoutPage(FlyoutPage currentPage, string nextSegment, Queue<string> segments, INavigationParameters parameters, bool? useModalNavigation, bool animated)
    {
        var detail = currentPage.Detail;
        if (detail is not null && useModalNavigation == true)
        {
            var modalPage = CreatePageFromSegment(nextSegment);
            currentPage.IsPresented = false;
            await PushPage(PageUtilities.GetVisiblePage(currentPage), currentPage, nextSegment, modalPage, segments, parameters, true, animated);
            return;
        }

        var nextType = PageNavigationRegistry.Find(UriParsingHelper.GetSegmentName(nextSegment))?.ViewType;
        var reuseDetail = detail is not null && detail.GetType() == nextType
            && (detail is not NavigationPage navigationDetail
                || (segments.Count > 0 && navigationDetail.CurrentPage?.GetType() == PageNavigationRegistry.Find(UriParsingHelper.GetSegmentName(segments.Peek()))?.ViewType));
        if (reuseDetail)
        {
            await ProcessNavigation(detail!, segments, parameters, useModalNavigation, animated);
            await DoNavigateAction(null, nextSegment, detail!, parameters, onNavigationActionCompleted: () => currentPage.IsPresented = false);
            return;
        }

        var newDetail = CreatePageFromSegment(nextSegment);
        var leftPage = PageUtilities.GetVisiblePage(detail);
        if (!PageUtilities.IsContainer(newDetail))
        {
            await DoNavigateAction(leftPage, nextSegment, newDetail, parameters, onNavigationActionCompleted: () => SetDetail(currentPage, newDetail));
            await ProcessNavigation(newDetail, segments, parameters, true, animated);
        }
        else
        {
            await ProcessNavigation(newDetail, segments, parameters, newDetail is NavigationPage ? false : true, animated);
            await DoNavigateAction(leftPage, nextSegment, newDetail, parameters, onNavigationActionCompleted: () => SetDetail(currentPage, newDetail));
        }

        PageUtilities.DestroyPage(detail);
    }

    /// <summary>With no current page the page becomes the window's page; otherwise it is pushed modally or onto the NavigationPage.</summary>
    protected virtual async Task DoPush(Page currentPage, Page page, bool? useModalNavigation, bool animated, bool insertBeforeLast = false, int navigationOffset = 0)
    {
        if (currentPage is null)
        {
            SetRootPage(page);
        }
        else if (UseModalNavigation(currentPage, useModalNavigation))
        {
            await currentPage.Navigation.PushModalAsync(page, animated);
        }
        else if (insertBeforeLast)
        {
            var before = currentPage.Navigation.NavigationStack.Skip(navigationOffset).FirstOrDefault();
            currentPage.Navigation.InsertPageBefore(page, before);
        }
        else
        {
            await currentPage.Navigation.PushAsync(page, animated);
        }
    }

    protected virtual Task<Page> DoPop(INavigation navigation, bool useModalNavigation, bool animated)
    {
        if (!useModalNavigation)
        {
            return navigation.PopAsync(animated);
        }

        PoppingModal = true;
        try
        {
            return navigation.PopModalAsync(animated);
        }
        finally
        {
            PoppingModal = false;
        }
    }

    /// <summary>
    /// Only resolves the named page and sets it up in this stub, unlike Prism's version, which also
    /// adds and selects the tabs of a TabbedPage from the segment's "createTab" and "selectedTab"
    /// parameters.
    /// </summary>
    protected virtual Page CreatePageFromSegment(string segment)
    {
        var name = UriParsingHelper.GetSegmentName(segment);
        if (PageNavigationRegistry.Find(name) is null)
        {
            throw new NavigationException($"{NavigationException.NoPageIsRegistered} ({name})");
        }

        var page = (Page)_container.Resolve(typeof(object), name);
        PageUtilities.SetupPage(_container, page);
        return page;
    }

    /// <summary>The page this service navigates from: its own page, else the window's page.</summary>
    protected virtual Page? GetCurrentPage() => _pageAccessor.Page ?? RootPage;

    /// <summary>
    /// Pushes a page built from a segment onto <paramref name="hostPage"/> (no host: it becomes the window's
    /// page). A NavigationPage, FlyoutPage or TabbedPage gets the following segments before it is shown; a
    /// content page is shown first and the following segments are pushed from it.
    /// </summary>
    private async Task PushPage(Page? leftPage, Page? hostPage, string segment, Page nextPage, Queue<string> segments, INavigationParameters parameters, bool? useModalNavigation, bool animated)
    {
        if (PageUtilities.IsContainer(nextPage))
        {
            await ProcessNavigation(nextPage, segments, parameters, useModalNavigation, animated);
            await DoNavigateAction(leftPage, segment, nextPage, parameters, () => DoPush(hostPage!, nextPage, useModalNavigation, animated));
        }
        else
        {
            await DoNavigateAction(leftPage, segment, nextPage, parameters, () => DoPush(hostPage!, nextPage, useModalNavigation, animated));
            await ProcessNavigation(nextPage, segments, parameters, useModalNavigation, animated);
        }
    }

    private async Task DoNavigateAction(Page? fromPage, string toSegment, Page toPage, INavigationParameters parameters, Func<Task>? navigationAction = null, Action? onNavigationActionCompleted = null)
    {
        var segmentParameters = CreateParameters(toSegment, parameters, NavigationMode.New);
        await PageUtilities.OnInitializedAsync(toPage, segmentParameters);
        if (navigationAction is not null)
        {
            await navigationAction();
        }

        PageUtilities.OnNavigatedFrom(fromPage, segmentParameters);
        onNavigationActionCompleted?.Invoke();
        PageUtilities.OnNavigatedTo(toPage, segmentParameters);
    }

    private static NavigationParameters CreateParameters(string? segment, INavigationParameters? parameters, NavigationMode mode)
    {
        var result = (NavigationParameters)UriParsingHelper.GetSegmentParameters(segment, parameters);
        result.NavigationMode = mode;
        return result;
    }

    private static bool GetAnimated(INavigationParameters? parameters) =>
        parameters?.ContainsKey(KnownNavigationParameters.Animated) != true || parameters.GetValue<bool>(KnownNavigationParameters.Animated);

    private static void SetDetail(FlyoutPage flyoutPage, Page detail)
    {
        flyoutPage.Detail = detail;
        flyoutPage.IsPresented = false;
    }

    private static void RemovePagesFromNavigationPage(NavigationPage navigationPage, List<Page> pagesToRemove)
    {
        foreach (var page in pagesToRemove)
        {
            navigationPage.Navigation.RemovePage(page);
            PageUtilities.DestroyPage(page);
        }
    }

    private static bool UseModalNavigation(Page currentPage, bool? useModalNavigation) =>
        useModalNavigation ?? (currentPage is not NavigationPage && !PageUtilities.HasNavigationPageParent(currentPage, out _));

    /// <summary>Back from a page of a NavigationPage pops it from the stack, unless it is the stack's root (then the modal page goes).</summary>
    private static bool UseModalGoBack(Page page, bool? useModalNavigation)
    {
        if (useModalNavigation.HasValue)
        {
            return useModalNavigation.Value;
        }

        var navigationPage = page as NavigationPage;
        if (navigationPage is null && !PageUtilities.HasNavigationPageParent(page, out navigationPage))
        {
            return true;
        }

        return navigationPage!.CurrentPage == navigationPage.RootPage;
    }

    /// <summary>The page shown once <paramref name="page"/> is popped.</summary>
    private Page? GetOnNavigatedToTarget(Page page, bool useModal)
    {
        if (!useModal)
        {
            var stack = page.Navigation.NavigationStack;
            var index = IndexIn(page, stack);
            if (index > 0)
            {
                return PageUtilities.GetVisiblePage(stack[index - 1]);
            }
        }

        var modalStack = page.Navigation.ModalStack;
        var modalIndex = modalStack.Count - 1;
        return PageUtilities.GetVisiblePage(modalIndex > 0 ? modalStack[modalIndex - 1] : RootPage);
    }

    private static int IndexIn(Page page, IReadOnlyList<Page> stack)
    {
        for (var i = 0; i < stack.Count; i++)
        {
            if (stack[i] == page)
            {
                return i;
            }
        }

        return stack.Count - 1;
    }

    /// <summary>Whether <paramref name="page"/> is the window's page or the first page inside it (nothing to go back to).</summary>
    private static bool IsRoot(Page? rootPage, Page page) => rootPage switch
    {
        null => false,
        _ when rootPage == page => true,
        FlyoutPage flyout => flyout.Detail is not null && IsRoot(flyout.Detail, page),
        TabbedPage tabbed => tabbed.CurrentPage is not null && IsRoot(tabbed.CurrentPage, page),
        NavigationPage navigation => navigation.RootPage is not null && IsRoot(navigation.RootPage, page),
        _ => false,
    };

    /// <summary>The last page of the given type on the navigation stack of the page shown by <paramref name="layer"/>.</summary>
    private static Page? FindInStack(Page? layer, Type pageType)
    {
        var visible = PageUtilities.GetVisiblePage(layer);
        if (visible is null)
        {
            return null;
        }

        var stack = PageUtilities.HasNavigationPageParent(visible, out var navigationPage)
            ? navigationPage!.Navigation.NavigationStack
            : new[] { visible };
        return stack.LastOrDefault(page => page.GetType() == pageType);
    }

    private void SetRootPage(Page page)
    {
        var window = PageUtilities.GetWindow(_application);
        if (window is not null)
        {
            window.Page = page;
        }
        else if (_application is Application application)
        {
            application.MainPage = page;
        }
        else
        {
            throw new NavigationException(NavigationException.NoApplication, page);
        }
    }
}
