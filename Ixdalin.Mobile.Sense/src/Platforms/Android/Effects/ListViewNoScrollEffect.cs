/*
 * Android effect that, while attached, asks the native ListView's ancestors not to intercept its
 * touch events, and lifts that request on detach; controls that are not a ListView are left alone.
 */
using Microsoft.Maui.Controls.Platform;

using Android.Views;
using Android.Widget;

using AView = Android.Views.View;
using ListView = Android.Widget.ListView;

namespace Ixdalin.Mobile.Sense.Platforms.Android.Effects;

public class ListViewNoScrollEffect : PlatformEffect
{
    public static bool ScrollingAllowed;
    private ListView NativeList => Control as ListView;

    protected override void OnAttached()
    {
        if (NativeList != null)
        {
            NativeList.RequestDisallowInterceptTouchEvent(true);
        }
    }

    protected override void OnDetached()
    {
        if (NativeList != null)
        {
            // Passing false hands touch interception back to the parents once the effect is
            // removed.
            NativeList.RequestDisallowInterceptTouchEvent(false);
        }
    }
}
