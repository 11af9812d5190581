/*
 * Strips the native picker's background, and aligns its text to the bottom end.
 */
using Android.Graphics.Drawables;
using Android.Views;
using Microsoft.Maui.Handlers;
using Microsoft.Maui.Platform;

namespace Ixdalin.Mobile.Sense.Platforms.Android.Handlers
{
    public class IxdalinPickerRenderer : PickerHandler
    {
        protected override void ConnectHandler(MauiPicker platformView)
        {
            base.ConnectHandler(platformView);
            platformView.Background = null;
            // Gravity is set through Post, so it is assigned on a later UI-thread pass, after
            // ConnectHandler returns.
            platformView.Post(() => platformView.Gravity = GravityFlags.Bottom | GravityFlags.End);
        }
    }
}
