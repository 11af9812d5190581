/*
 * Replaces the toolkit's popup close command with one that dismisses the native popup, completes
 * the view's pending task and disconnects the handler. The replacement is written into the shared
 * static command mapper when a handler connects, so it then applies to popups handled afterwards.
 */
using Android.App;
using CommunityToolkit.Maui.Core;
using CommunityToolkit.Maui.Core.Handlers;
using CommunityToolkit.Maui.Core.Views;
using Microsoft.Maui;
using Microsoft.Maui.Platform;

namespace Ixdalin.Mobile.Sense.Platforms.Android.Handlers
{
    public class IxdalinPopupHandler : PopupHandler
    {
        protected override void ConnectHandler(MauiPopup platformView)
        {
            base.ConnectHandler(platformView);

            CommunityToolkit.Maui.Views.Popup.ControlPopUpCommandMapper.ReplaceMapping<IPopup, PopupHandler>(
                nameof(IPopup.OnClosed), MapOnClose);
        }

        private void MapOnClose(PopupHandler handler, IPopup view, object? result)
        {
            MauiPopup popup = handler.PlatformView;
            if (popup.IsShowing)
            {
                try
                {
                    popup.Dismiss();
                }
                catch
                {
                }
            }

            // Completing HandlerCompleteTCS lets code that waits on the close continue. The cast
            // requires the handler to be an IxdalinPopupHandler; for any other handler type it
            // throws.
            view.HandlerCompleteTCS.TrySetResult();
            ((IxdalinPopupHandler)handler).DisconnectHandler(popup);
        }
    }
}
