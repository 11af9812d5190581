/*
 * Shows and hides popups over the app's main page from any thread: a single loading popup, and one
 * tracked content popup that is either built from a page or supplied directly. Each public method
 * posts its work to the main thread and returns at once, so both fields are assigned only inside
 * those posted actions. The show methods do nothing when there is no main page. An
 * ObjectDisposedException raised while posting is swallowed.
 */
using CommunityToolkit.Maui.Views;
using Microsoft.Maui.ApplicationModel;
using Ixdalin.Mobile.Sense.Managers;
using Ixdalin.Mobile.Sense.UI.Loading;
using Ixdalin.Mobile.Core.Ui.Managers;
using CtPopup = CommunityToolkit.Maui.Views.Popup;
using CtPopupExtensions = CommunityToolkit.Maui.Views.PopupExtensions;

namespace Ixdalin.Mobile.Sense.Platforms.Android.Managers
{
    public class PopupPageManagerAndroid : Ixdalin.Mobile.Sense.Managers.IPopupPageManager, Ixdalin.Mobile.Core.Ui.Managers.IPopupPageManager
    {
        /// <summary>
        /// Holds the content popup shown most recently; HidePage closes this popup and clears the
        /// field.
        /// </summary>
        private CtPopup _popupView;
        /// <summary>
        /// Non-null while the loading popup is up; it also serves as the guard against showing a
        /// second one.
        /// </summary>
        private LoadingPage _loadingPage;

        public void ShowLoadingPage(string message = null)
        {
            // An early exit on the calling thread when a loading popup is already up; calls made
            // before the first post has run still get through here.
            if (_loadingPage != null)
            {
                return;
            }

            try
            {
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    // Without a main page there is nothing to host the popup, so the request is
                    // dropped silently. A loading popup shown by an earlier post also drops it.
                    if (Application.Current.MainPage != null && _loadingPage == null)
                    {
                        _loadingPage = new LoadingPage(message);
                        Application.Current.MainPage.ShowPopup(_loadingPage);
                    }
                });
            }
            catch (ObjectDisposedException)
            {
            }
        }

        public void HideLoadingPage()
        {
            try
            {
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    // Hiding with nothing shown does nothing. Clearing the field lets the next
                    // ShowLoadingPage create a fresh popup.
                    if (Application.Current.MainPage != null && _loadingPage != null)
                    {
                        _loadingPage.Dismiss();
                        _loadingPage = null;
                    }
                });
            }
            catch (ObjectDisposedException)
            {
            }
        }

        public void HidePage()
        {
            try
            {
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    // Closing with no tracked popup does nothing; clearing the field keeps a
                    // second HidePage from closing the same popup again.
                    if (_popupView != null)
                    {
                        _popupView.Close();
                        _popupView = null;
                    }
                });
            }
            catch (ObjectDisposedException)
            {
            }
        }

        private void ShowPage(CtPopup popupView)
        {
            // The popup is recorded before it is shown so that HidePage can close it later.
            if (Application.Current.MainPage != null)
            {
                _popupView = popupView;
                Application.Current.MainPage.ShowPopup(_popupView);
            }
        }

        public void ShowContentPage(Microsoft.Maui.Controls.ContentPage page)
        {
            ShowContentPage(page, false);
        }

        public void ShowContentPage(Microsoft.Maui.Controls.ContentPage page, bool closeOnBackButton)
        {
            try
            {
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    if (Application.Current.MainPage != null)
                    {
                        // The page itself is never shown; its content and binding context move
                        // into a transparent popup. closeOnBackButton sets
                        // CanBeDismissedByTappingOutsideOfPopup, so with false, as the
                        // one-argument overload passes, an outside tap does not dismiss it.
                        _popupView = new()
                        {
                            Color = Colors.Transparent,
                            Content = page.Content,
                            BindingContext = page.BindingContext,
                            CanBeDismissedByTappingOutsideOfPopup = closeOnBackButton
                        };
                        ShowPage(_popupView);
                    }
                });
            }
            catch (ObjectDisposedException)
            {
            }
        }

        public void ShowContentPopup(CtPopup popup, bool closeOnBackButton)
        {
            try
            {
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    if (Application.Current.MainPage != null)
                    {
                        // The caller's popup becomes the tracked one, and its own dismiss-by-tap
                        // setting is overwritten with closeOnBackButton.
                        _popupView = popup;
                        _popupView.CanBeDismissedByTappingOutsideOfPopup = closeOnBackButton;
                        ShowPage(_popupView);
                    }
                });
            }
            catch (ObjectDisposedException)
            {
            }
        }
    }
}
