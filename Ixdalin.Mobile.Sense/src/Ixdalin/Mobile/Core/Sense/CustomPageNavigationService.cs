/*
 * Extends Prism page navigation so that each completed push and pop is announced through the event
 * aggregator, and so that each URI segment is routed by the type of the current page.
 * ProcessNavigation takes one segment off the queue. It reads the modal and animated flags from
 * the navigation parameters first and from the segment's own parameters second. It forces modal
 * navigation when a non-modal push has no NavigationPage ancestor. It then hands the segment and
 * the remaining queue to the base class handler that matches the current page type.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Prism.Common;
using Prism.Events;
using Prism.Ioc;
using Prism.Mvvm;
using Prism.Navigation;

namespace Ixdalin.Mobile.Core.Sense;

/// <summary>
/// A non-generic PubSubEvent publishes no payload, so subscribers read the pushed page from this
/// property on the shared event instance. The value stays there until the next push overwrites it.
/// </summary>
public class NavigationPushEvent : PubSubEvent
{
    public Page Page { get; set; }
}

public class NavigationPopEvent : PubSubEvent
{
    public Page Page { get; set; }
}

public class CustomPageNavigationService : PageNavigationService
{
    /// <summary>
    /// This is compared against the whole raw segment, so the segment matches only when it carries
    /// no query parameters.
    /// </summary>
    internal const string RemovePageSegment = "__RemovePage";

    public CustomPageNavigationService(
        IContainerProvider container,
        IApplication application,
        IEventAggregator eventAggregator,
        IPageAccessor pageAccessor)
        : base(container, application, eventAggregator, pageAccessor)
    { }

    protected override async Task<Page> DoPop(INavigation navigation, bool useModalNavigation, bool animated)
    {
        Page result = await base.DoPop(navigation, useModalNavigation, animated);

        NavigationPopEvent navDelegate = _eventAggregator.GetEvent<NavigationPopEvent>();
        navDelegate.Page = result;
        // Publishing happens only after the base pop completes, so subscribers see a page that has
        // already been removed.
        navDelegate.Publish();

        return result;
    }

    protected override async Task DoPush(
        Page currentPage,
        Page page,
        bool? useModalNavigation,
        bool animated,
        bool insertBeforeLast = false,
        int navigationOffset = 0)
    {
        // If the base push throws, the push event is not published.
        await base.DoPush(currentPage, page, useModalNavigation, animated, insertBeforeLast, navigationOffset);

        NavigationPushEvent navDelegate = _eventAggregator.GetEvent<NavigationPushEvent>();
        navDelegate.Page = page;
        navDelegate.Publish();
    }

    protected override Task ProcessNavigation(
        Page currentPage,
        Queue<string> segments,
        INavigationParameters parameters,
        bool? useModalNavigation,
        bool animated)
    {
        // An empty queue ends the chain of segment processing.
        if (segments.Count == 0)
        {
            return Task.CompletedTask;
        }

        string name = segments.Dequeue();
        INavigationParameters segmentParams = UriParsingHelper.GetSegmentParameters(name);

        //Need to account for the legacy INavigationParameters are used to trigger modal navigation
        useModalNavigation = parameters.ContainsKey(KnownNavigationParameters.UseModalNavigation)
            ? parameters.GetValue<bool>(KnownNavigationParameters.UseModalNavigation)
            : segmentParams.GetValue<bool>(KnownNavigationParameters.UseModalNavigation);

        //a workaround to push a page on a flyout detail page without root navigation page.
        //checkout https://github.com/PrismLibrary/Prism/issues/1758
        if (!useModalNavigation.Value && !HasNavigationPageParent(currentPage, out _))
        {
            // Non-modal navigation is kept only for a FlyoutPage that is not itself the Flyout
            // pane of a parent FlyoutPage. A ContentPage with no NavigationPage parent, for
            // example, takes the else branch.
            if (currentPage is FlyoutPage && !(currentPage.Parent is FlyoutPage parentFlyout && parentFlyout.Flyout == currentPage))
            {
                // don't change anything; we're fine with the flyout
            }
            else
            {
                useModalNavigation = true;
            }
        }

        // A value in the navigation parameters wins. Otherwise, animation stays on unless the
        // segment sets Animated=false. With neither set, the result is true.
        animated = parameters.ContainsKey(KnownNavigationParameters.Animated)
            ? parameters.GetValue<bool>(KnownNavigationParameters.Animated)
            : !segmentParams.ContainsKey(KnownNavigationParameters.Animated) ||
            segmentParams.GetValue<bool>(KnownNavigationParameters.Animated);

        // The remove-page check comes before the page-type checks, so it also runs when
        // currentPage is null.
        if (name == RemovePageSegment)
        {
            return ProcessNavigationForRemovePageSegments(currentPage, name, segments, parameters, useModalNavigation, animated);
        }
        if (currentPage is null)
        {
            return ProcessNavigationForRootPage(name, segments, parameters, useModalNavigation, animated);
        }
        if (currentPage is ContentPage)
        {
            return ProcessNavigationForContentPage(currentPage, name, segments, parameters, useModalNavigation, animated);
        }
        if (currentPage is NavigationPage navigationPage)
        {
            return ProcessNavigationForNavigationPage(navigationPage, name, segments, parameters, useModalNavigation, animated);
        }
        if (currentPage is TabbedPage tabbedPage)
        {
            return ProcessNavigationForTabbedPage(tabbedPage, name, segments, parameters, useModalNavigation, animated);
        }
        if (currentPage is FlyoutPage flyoutPage)
        {
            return ProcessNavigationForFlyoutPage(flyoutPage, name, segments, parameters, useModalNavigation, animated);
        }
        // For any other page type, the remaining segments are left unprocessed.
        return Task.CompletedTask;
    }

    /// <summary>
    /// Only two layouts count: a NavigationPage as the direct parent, or a TabbedPage parent whose
    /// own parent is a NavigationPage. A null page returns false.
    /// </summary>
    internal static bool HasNavigationPageParent(Page page, out NavigationPage navigationPage)
    {
        if (page?.Parent is not null)
        {
            if (page.Parent is NavigationPage np)
            {
                navigationPage = np;
                return true;
            }

            if (page.Parent is TabbedPage && page.Parent?.Parent is NavigationPage np2)
            {
                navigationPage = np2;
                return true;
            }
        }

        // The out parameter must be assigned on every path, so it is set to null when no
        // NavigationPage parent is found.
        navigationPage = null;
        return false;
    }
}
