/*
 * Customises the Android MaterialToolbar. It centres the title, draws a bold title font, and picks
 * a background: blue for gradient pages, white otherwise. Connect swaps the BarBackground and
 * Title mappings for its own, and hands the native toolbar to IStatusBarManager, so that
 * IxdalinNavigationRenderer can recolour it. Connect also subscribes to
 * GradientBackgroundChangedEvent on the UI thread, and disconnect removes that subscription. Under
 * a FlyoutPage, every property update forces the drawer toggle back on and re-tints its icon for
 * the detail page.
 */
using Android.Graphics.Drawables;
using AndroidX.AppCompat.Graphics.Drawable;
using Google.Android.Material.AppBar;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Compatibility.Platform.Android;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Handlers;
using Microsoft.Maui.Platform;
using Prism.Events;
using Prism.Ioc;
using Ixdalin.Mobile.Core.Ui.Managers;
using Ixdalin.Mobile.Core.Ui.UI;
using Ixdalin.Mobile.Sense.Constants;

namespace Ixdalin.Mobile.Sense.Platforms.Android.Handlers
{
    public class IxdalinToolbarHandler : ToolbarHandler
    {
        private readonly IStatusBarManager _statusBarManager;
        private readonly IEventAggregator _eventAggregator;
        private readonly GradientBackgroundChangedEvent _dashboardStateChangedEvent;

        private SubscriptionToken _dashboardStateChangedSubscriptionToken;

        public IxdalinToolbarHandler()
        {
            _eventAggregator = ContainerLocator.Container.Resolve<IEventAggregator>();
            _statusBarManager = ContainerLocator.Container.Resolve<IStatusBarManager>();
            _dashboardStateChangedEvent = _eventAggregator.GetEvent<GradientBackgroundChangedEvent>();
        }

        protected override void ConnectHandler(MaterialToolbar platformView)
        {
            base.ConnectHandler(platformView);

            PlatformView.TitleCentered = true;
            // The replacements go into the handler type's shared Mapper, so they affect how later
            // toolbars map these properties too.
            Mapper.ReplaceMapping<Toolbar, IxdalinToolbarHandler>(nameof(Toolbar.BarBackground), MapFixedBarbackground);
            Mapper.ReplaceMapping<Toolbar, IxdalinToolbarHandler>(nameof(Toolbar.Title), MapFormattedTitle);

            // From here on, the white and blue setters in IxdalinNavigationRenderer can recolour
            // this toolbar directly.
            _statusBarManager.Toolbar = PlatformView;

            _dashboardStateChangedSubscriptionToken = _dashboardStateChangedEvent.Subscribe((color) => OnDashboardStateChanged(color), ThreadOption.UIThread);
        }

        public override void UpdateValue(string property)
        {
            base.UpdateValue(property);
            // this code will turn on the toolbar icon in the FlyoutPage_Bindable when the 
            // vm has hidden it because it goes to a new flyout page.
            if (VirtualView is Toolbar toolbar && toolbar.Parent is FlyoutPage flyoutPage)
            {
                // The assignment at the end of this method triggers another DrawerToggleVisible
                // update with the value true. Returning here stops that update from running the
                // body again.
                if (property == nameof(Toolbar.DrawerToggleVisible) && toolbar.DrawerToggleVisible)
                {
                    // do nothing.
                    return;
                }

                var isGradientPage = flyoutPage.Detail is NavigationPage navigation && navigation.CurrentPage is GradientContentPage;
                PlatformView.NavigationIcon?.SetTint(isGradientPage ? Colors.White.ToAndroid() : SenseColors.TextDarkGrey.ToAndroid());
                toolbar.DrawerToggleVisible = true;
            }
        }

        /// <summary>
        /// The drawer toggle is switched on before the native toolbar is created, so the first
        /// mapping pass sees it as visible.
        /// </summary>
        protected override MaterialToolbar CreatePlatformElement()
        {
            if (VirtualView is Toolbar toolbar)
            {
                toolbar.DrawerToggleVisible = true;
            }

            return base.CreatePlatformElement();
        }

        protected override void DisconnectHandler(MaterialToolbar platformView)
        {
            base.DisconnectHandler(platformView);

            _dashboardStateChangedEvent.Unsubscribe(_dashboardStateChangedSubscriptionToken);
        }

        /// <summary>
        /// Inside a FlyoutPage whose Detail is a NavigationPage, the current page decides the
        /// colours. A gradient page gives a blue background with a white icon; any other page gives
        /// white with a dark grey icon. Everywhere else, the colour last stored by the navigation
        /// handler is used, or blue if none was stored yet.
        /// </summary>
        private void MapFixedBarbackground(IxdalinToolbarHandler handler, Toolbar view)
        {
            if (view.Parent is FlyoutPage flyoutPage)
            {
                if (flyoutPage.Detail is NavigationPage navigation)
                {
                    var isGradientPage = navigation.CurrentPage is GradientContentPage;

                    // fix for the fixed toolbar's background
                    handler.PlatformView.Background = new ColorDrawable(isGradientPage ? SenseColors.GradientBlueTop.ToAndroid() : Colors.White.ToAndroid());
                    handler.PlatformView.NavigationIcon?.SetTint(isGradientPage ? Colors.White.ToAndroid() : SenseColors.TextDarkGrey.ToAndroid());
                    return;
                }
            }

            handler.PlatformView.Background = new ColorDrawable((IxdalinToolbarColorMap.CurrentColor ?? SenseColors.GradientBlueTop).ToAndroid());
        }

        private void MapFormattedTitle(IxdalinToolbarHandler handler, Toolbar view)
        {
            handler.PlatformView.Title = handler.VirtualView.Title;

            // Every TextView child of the toolbar, the title included, gets the bold asset font
            // and a size of 18. The font is loaded from the current Activity's assets on each
            // call.
            for (int i = 0; i < handler.PlatformView.ChildCount; i++)
            {
                if (handler.PlatformView.GetChildAt(i) is global::Android.Widget.TextView textView)
                {
                    var bold = global::Android.Graphics.Typeface.CreateFromAsset(Microsoft.Maui.ApplicationModel.Platform.CurrentActivity.Assets, "SourceSansPro-Bold.ttf");
                    textView.Typeface = bold;
                    textView.TextSize = 18;
                }
            }
        }

        /// <summary>
        /// A null colour or a toolbar that is not yet created leaves everything as it is. Otherwise
        /// the toolbar background and the dark status bar both take the new colour.
        /// </summary>
        private void OnDashboardStateChanged(Color color)
        {
            if (PlatformView != null)
            {
                if (color != null)
                {
                    PlatformView.SetBackgroundDrawable(new ColorDrawable(color.ToAndroid()));
                    _statusBarManager.SetDarkTheme(color);
                }
            }
        }
    }
}
