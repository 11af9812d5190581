/*
 * Android effect that, while attached, asks the ancestors of a NestedScrollView not to intercept
 * its touch events, and withdraws that request on detach; other controls are ignored.
 */
using AndroidX.Core.Widget;

using Microsoft.Maui.Controls.Platform;

namespace Ixdalin.Mobile.Sense.Platforms.Android.Effects;

public class ScrollViewNoScrollEffect : PlatformEffect
{
    public static bool ScrollingAllowed;
    private NestedScrollView NativeScrollView => Control as NestedScrollView;

    protected override void OnAttached()
    {
        if (NativeScrollView != null)
        {
            // With true, the parent views stop stealing touches, so the nested view keeps handling
            // gestures itself.
            NativeScrollView.RequestDisallowInterceptTouchEvent(true);
        }
    }

    protected override void OnDetached()
    {
        if (NativeScrollView != null)
        {
            NativeScrollView.RequestDisallowInterceptTouchEvent(false);
        }
    }
}
