/*
 * Android page handler that gives a WhiteNavigationContentPage a white navigation bar with dark
 * grey text. It applies the look when the view is first set and again whenever the page's Parent
 * changes, but only if that parent is a NavigationPage. The MAUI bar colours, a light status bar
 * theme and the native toolbar are all set together.
 */
using Android.Graphics.Drawables;

using Microsoft.Maui.Controls.Compatibility.Platform.Android;

using AColor = Android.Graphics.Color;

using Google.Android.Material.AppBar;

using Microsoft.Maui.Handlers;
using Microsoft.Maui.Platform;

using Ixdalin.Mobile.Core.Ui.Managers;
using Ixdalin.Mobile.Sense.Constants;
using Ixdalin.Mobile.Sense.UI.Base;

using Colors = Microsoft.Maui.Graphics.Colors;

namespace Ixdalin.Mobile.Sense.Platforms.Android.Handlers;

public class WhiteNavigationContentPageHandler : PageHandler
{
    private IStatusBarManager _statusBarManager;
    private WhiteNavigationContentPage _page;

    public WhiteNavigationContentPageHandler()
        : base()
    {
        // The status bar manager comes from the Prism container, so IStatusBarManager must be
        // registered before this handler is built.
        _statusBarManager = (IStatusBarManager)Prism.Ioc.ContainerLocator.Container.Resolve(typeof(IStatusBarManager));
    }

    public override void SetVirtualView(Microsoft.Maui.IView view)
    {
        base.SetVirtualView(view);

        _page = (view as WhiteNavigationContentPage);

        // A page that is not yet inside a NavigationPage gets no styling here and waits for the
        // "Parent" update.
        if (_page.Parent is NavigationPage navPage)
        {
            SetWhiteNavigationBar(navPage);
        }
    }

    protected override void ConnectHandler(ContentViewGroup platformView)
    {
        base.ConnectHandler(platformView);
    }

    public override void UpdateValue(string property)
    {
        // All property changes are forwarded to the base mappers; "Parent" is additionally handled
        // here.
        base.UpdateValue(property);

        // Pages pushed onto a navigation stack after the handler was created get their parent
        // late, so the bar is styled again at that point.
        if (property == "Parent" && _page?.Parent is NavigationPage navigationPage)
        {
            SetWhiteNavigationBar(navigationPage);
        }
    }

    protected override ContentViewGroup CreatePlatformView()
    {
        return base.CreatePlatformView();
    }

    private void SetWhiteNavigationBar(NavigationPage navPage)
    {
        navPage.BarTextColor = SenseColors.TextDarkGrey;
        navPage.BarBackgroundColor = Colors.White;

        _statusBarManager.SetLightTheme();

        // The native MaterialToolbar is painted directly, including the back icon tint, which the
        // NavigationPage colour properties alone may not reach.
        if (_statusBarManager.Toolbar is MaterialToolbar materialToolbar)
        {
            materialToolbar.SetTitleTextColor(SenseColors.TextDarkGrey.ToAndroid());
            materialToolbar.NavigationIcon?.SetTint(SenseColors.TextDarkGrey.ToAndroid());
            materialToolbar.SetBackgroundDrawable(new ColorDrawable(Colors.White.ToAndroid()));
        }

    }
}
