/*
 * Styles the Android navigation bar, the toolbar and the status bar by page type. Dashboard pages
 * get a transparent bar over their gradient, white pages get a white bar with dark text, and other
 * pages get blue. At connect the handler styles the bar once. If the current page is Settings or
 * Onboarding, it also subscribes to the Prism push and pop events and records pushed pages in
 * _pages, so that a pop can look at the page before the current one. Each colour choice is also
 * stored in IxdalinToolbarColorMap, which the toolbar handler falls back on.
 */
using Ixdalin.Mobile.Sense.Constants;
using System;
using System.Linq;
using System.Collections.Generic;
using Microsoft.Maui.Handlers;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Java.Lang;
using Ixdalin.Mobile.Core.Sense;
using Prism.Events;
using Prism.Ioc;
using Android.Text;
using Android.Text.Style;
using Ixdalin.Mobile.Sense.UI.Main;
using Ixdalin.Mobile.Core.Ui.Managers;
using Ixdalin.Mobile.Sense.UI.Settings;
using Ixdalin.Mobile.Sense.UI.Onboarding;
using Ixdalin.Mobile.Sense.UI.Base;
using Ixdalin.Mobile.Core.Ui.UI;
using Ixdalin.Mobile.Sense.UI.Dashboard;

namespace Ixdalin.Mobile.Sense.Platforms.Android.Handlers
{
    /// <summary>
    /// A shared static value that holds the last bar colour chosen by the white and blue setters.
    /// IxdalinToolbarHandler reads it when a toolbar is not inside a FlyoutPage. It is null until a
    /// setter runs.
    /// </summary>
    public static class IxdalinToolbarColorMap
    {
        public static Color CurrentColor { get; set; }
    }

    public class IxdalinNavigationRenderer : NavigationViewHandler
    {
        private readonly IStatusBarManager _statusBarManager;
        private readonly IEventAggregator _eventAggregator;
        private readonly NavigationPushEvent _pushEvent;
        private SubscriptionToken _navigationServicePushSubscriptionToken;

        private readonly NavigationPopEvent _popEvent;
        private SubscriptionToken _navigationServicePopSubscriptionToken;
        /// <summary>
        /// Pages pushed while this handler is subscribed, in push order. A pop removes its page;
        /// the other pages stay.
        /// </summary>
        private List<Page> _pages = new List<Page>();

        public IxdalinNavigationRenderer()
        {
            _eventAggregator = ContainerLocator.Container.Resolve<IEventAggregator>();
            _statusBarManager = ContainerLocator.Container.Resolve<IStatusBarManager>();

            _popEvent = _eventAggregator.GetEvent<NavigationPopEvent>();
            _pushEvent = _eventAggregator.GetEvent<NavigationPushEvent>();
        }

        protected override void ConnectHandler(global::Android.Views.View platformView)
        {
            base.ConnectHandler(platformView);

            // The subscriptions are made only when the current page at connect is Settings or
            // Onboarding. Other navigation pages are styled once, by UpdateNavigationBar.
            if (VirtualView is NavigationPage navPage && (navPage.CurrentPage is SettingsPage || navPage.CurrentPage is OnboardingPage))
            {
                _navigationServicePushSubscriptionToken = _pushEvent.Subscribe(() => Controller_PushRequested(),
                    ThreadOption.UIThread);
                _navigationServicePopSubscriptionToken = _popEvent.Subscribe(() => Controller_PopRequested(),
                    ThreadOption.UIThread);
            }

            UpdateNavigationBar();
        }

        protected override void DisconnectHandler(global::Android.Views.View platformView)
        {
            base.DisconnectHandler(platformView);
            _pushEvent.Unsubscribe(_navigationServicePushSubscriptionToken);
            _popEvent.Unsubscribe(_navigationServicePopSubscriptionToken);
        }

        /// <summary>
        /// The pushed page is added before styling, so an IndexOf lookup during styling can find
        /// it.
        /// </summary>
        private void Controller_PushRequested()
        {
            _pages.Add(_pushEvent.Page);
            SetNavigationBarAndTitle(false);
        }

        /// <summary>
        /// Styling runs before removal, so the popped page is still in _pages while the index
        /// lookups run.
        /// </summary>
        private void Controller_PopRequested()
        {
            SetNavigationBarAndTitle(true);
            _pages.Remove(_popEvent.Page);
        }

        /// <summary>
        /// The first styling pass decides only by the current page type and does not look at
        /// _pages. A GroupedListNavigationPage is always white at this point.
        /// </summary>
        private void UpdateNavigationBar()
        {
            if (VirtualView is not NavigationPage navController)
            {
                return;
            }

            if (navController is GroupedListNavigationPage)
            {
                SetWhiteNavigationBar(navController);
            }
            else if (navController.CurrentPage is DashboardPage dashboardPage)
            {
                navController.BarTextColor = Microsoft.Maui.Graphics.Colors.White;
                navController.BarBackgroundColor = dashboardPage.GradientTopColor;
                _statusBarManager.SetDarkTheme();
            }
            else if (navController.CurrentPage is WhiteNavigationContentPage)
            {
                SetWhiteNavigationBar(navController);
            }
            else
            {
                SetBlueNavigationBar(navController);
            }
        }

        private void SetNavigationBarAndTitle(bool isPoppingPage = false)
        {
            SetNavigationBar(isPoppingPage);
        }

        /// <summary>
        /// When this navigation page sits under a MainPage, the MainPage's Detail is styled instead
        /// of this page. Any exception thrown while styling is discarded.
        /// </summary>
        private void SetNavigationBar(bool isPoppingPage = false)
        {
            try
            {
                if (VirtualView?.Parent is MainPage mainPage)
                {
                    SetNavigationBar(mainPage.Detail, isPoppingPage);
                }
                else if (VirtualView is NavigationPage navPage)
                {
                    SetNavigationBar(navPage, isPoppingPage);
                }
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// A grouped list page is normally coloured by its current page: blue for gradient pages
        /// and white otherwise. The popping branch needs the current page to be present in _pages.
        /// </summary>
        private void SetNavigationBar(Page page, bool isPoppingPage = false)
        {
            if (page is GroupedListNavigationPage groupedListNavigationPage)
            {
                var pageIndex = _pages.IndexOf(groupedListNavigationPage.CurrentPage);
                if (isPoppingPage && groupedListNavigationPage.CurrentPage is GradientContentPage && pageIndex >= 0 && pageIndex - 1 < _pages.Count && !(_pages[pageIndex] is GradientContentPage))
                {
                    SetWhiteNavigationBar(groupedListNavigationPage);
                }
                else
                {
                    SetNavigationBarForGroupedListNavigationPage(groupedListNavigationPage);
                }
            }
            else if (page is NavigationPage navigationPage)
            {
                SetNavigationBarForNavigationPage(navigationPage, isPoppingPage);
            }
        }

        private void SetNavigationBarForGroupedListNavigationPage(GroupedListNavigationPage groupedListNavigationPage)
        {
            if (groupedListNavigationPage.CurrentPage is GradientContentPage)
            {
                SetBlueNavigationBar(groupedListNavigationPage);
            }
            else
            {
                SetWhiteNavigationBar(groupedListNavigationPage);
            }
        }

        /// <summary>
        /// On a pop, the code checks the entry just before the current page in _pages. Example:
        /// with _pages = [A, Dashboard, C] and C current, pageIndex is 2 and pageIndex - 1 is 1,
        /// which passes the &gt; 0 check. _pages[1] is a DashboardPage, so the dashboard style is
        /// used. If the current page is not in the list, IndexOf gives -1, and that branch is
        /// skipped.
        /// </summary>
        private void SetNavigationBarForNavigationPage(NavigationPage navigationPage, bool isPoppingPage = false)
        {
            try
            {
                var pageIndex = _pages.IndexOf(navigationPage.CurrentPage);
                if (navigationPage.CurrentPage is DashboardPage dashboardPage)
                {
                    SetNavigationBarForDashboardPage(dashboardPage);
                }
                else if (isPoppingPage && _pages.Any() && pageIndex - 1 < _pages.Count && pageIndex - 1 > 0 && _pages[pageIndex - 1] is DashboardPage poppedToDashboardPage)
                {
                    SetNavigationBarForDashboardPage(poppedToDashboardPage);
                }
                else if (navigationPage.CurrentPage is WhiteNavigationContentPage)
                {
                    SetWhiteNavigationBar(navigationPage);
                }
                else
                {
                    SetBlueNavigationBar(navigationPage);
                }
            }
            catch (System.Exception ex)
            {

                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// The bar is made transparent so the dashboard gradient shows through. The status bar
        /// takes the gradient's top colour.
        /// </summary>
        private void SetNavigationBarForDashboardPage(DashboardPage dashboardPage)
        {
            if (VirtualView is NavigationPage navPage)
            {
                navPage.BarTextColor = Microsoft.Maui.Graphics.Colors.White;
                navPage.BarBackgroundColor = Microsoft.Maui.Graphics.Colors.Transparent;
                _statusBarManager.SetDarkTheme(dashboardPage.GradientTopColor);
            }
        }

        /// <summary>
        /// Sets the MAUI bar to white with dark grey text, and switches the status bar to its light
        /// theme.
        /// </summary>
        private void SetWhiteNavigationBar(NavigationPage navPage)
        {
            navPage.BarTextColor = SenseColors.TextDarkGrey;
            navPage.BarBackgroundColor = Microsoft.Maui.Graphics.Colors.White;
            _statusBarManager.SetLightTheme();

            // The toolbar is set by IxdalinToolbarHandler on connect; before that only the MAUI
            // bar colours change.
            if (_statusBarManager.Toolbar is Google.Android.Material.AppBar.MaterialToolbar materialToolbar)
            {
                materialToolbar.SetTitleTextColor(Microsoft.Maui.Controls.Compatibility.Platform.Android.ColorExtensions.ToAndroid(SenseColors.TextDarkGrey));
                materialToolbar.NavigationIcon?.SetTint(Microsoft.Maui.Controls.Compatibility.Platform.Android.ColorExtensions.ToAndroid(SenseColors.TextDarkGrey));
                materialToolbar.SetBackgroundDrawable(new global::Android.Graphics.Drawables.ColorDrawable(Microsoft.Maui.Controls.Compatibility.Platform.Android.ColorExtensions.ToAndroid(Microsoft.Maui.Graphics.Colors.White)));
            }

            IxdalinToolbarColorMap.CurrentColor = Microsoft.Maui.Graphics.Colors.White;
        }

        /// <summary>
        /// Sets the MAUI bar to blue with white text, and switches the status bar to its dark
        /// theme.
        /// </summary>
        private void SetBlueNavigationBar(NavigationPage navPage)
        {
            navPage.BarTextColor = Microsoft.Maui.Graphics.Colors.White;
            navPage.BarBackgroundColor = SenseColors.GradientBlueTop;
            _statusBarManager.SetDarkTheme();

            if (_statusBarManager.Toolbar is Google.Android.Material.AppBar.MaterialToolbar materialToolbar)
            {
                materialToolbar.SetTitleTextColor(global::Android.Graphics.Color.White);
                materialToolbar.NavigationIcon?.SetTint(global::Android.Graphics.Color.White);
                // SetTitleTextColor changes only the title, so each menu item's title is wrapped
                // in a span that paints its whole length white.
                for (var i = 0; i < materialToolbar.Menu.Size(); i++)
                {
                    var menuItem = materialToolbar.Menu.GetItem(i);

                    var spanText = new SpannableString(menuItem.TitleFormatted);
                    spanText.SetSpan(new ForegroundColorSpan(global::Android.Graphics.Color.White), 0, spanText.Length(), 0);

                    menuItem.SetTitle(spanText);
                }
                materialToolbar.SetBackgroundDrawable(new global::Android.Graphics.Drawables.ColorDrawable(Microsoft.Maui.Controls.Compatibility.Platform.Android.ColorExtensions.ToAndroid(SenseColors.GradientBlueTop)));
            }

            // Stored so toolbars outside a FlyoutPage use the same blue when their background is
            // mapped.
            IxdalinToolbarColorMap.CurrentColor = SenseColors.GradientBlueTop;
        }
    }
}
