/*
 * Gives Android entries a bare, transparent look, and scrolls the surrounding ScrollView so the
 * focused entry stays above the soft keyboard. At connect the handler finds the current Activity
 * through the Prism container and builds a GlobalLayoutListener for it. The focus handler then
 * attaches the keyboard-height callback only while this entry has focus. When the height is
 * positive, ScrollEntryUp adds up the Y offsets of the entry's ancestors. It compares the entry's
 * bottom with the visible window bottom and scrolls by the overlap plus a margin.
 */
using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using AndroidX.Core.Content;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Compatibility.Platform.Android;
using Microsoft.Maui.Controls.Platform;
using Microsoft.Maui.Handlers;
using Microsoft.Maui.Platform;
using Prism.Ioc;
using Ixdalin.Mobile.Core.Logic.IdentityProvider;
using Ixdalin.Mobile.Sense.Constants;
using Ixdalin.Mobile.Sense.Controls;
using Ixdalin.Mobile.Sense.Platforms.Android.Listeners;

namespace Ixdalin.Mobile.Sense.Platforms.Android.Handlers
{
    public class IxdalinEntryHandler : EntryHandler
    {
        /// <summary>
        /// The margin kept between the entry's bottom and the keyboard, in dp; ScrollEntryUp
        /// multiplies it by the display density.
        /// </summary>
        private const int EntryBottomSpace = 24;

        private Activity _activity;
        private GlobalLayoutListener _globalLayoutListener;

        protected override void ConnectHandler(AppCompatEditText platformView)
        {
            base.ConnectHandler(platformView);

            var parentWindowService = ContainerLocator.Container
                .Resolve<IParentWindowLocatorService>();
            // This is null if the located window is not an Activity; GlobalLayoutListener and
            // ScrollEntryUp both use this value.
            _activity = parentWindowService.GetCurrentParentWindow() as Activity;

            _globalLayoutListener = new GlobalLayoutListener(_activity);

            // The background is cleared three ways and the padding is set to zero, so that the
            // native EditText draws no underline or inset.
            platformView.SetBackgroundResource(global::Android.Resource.Color.Transparent);
            platformView.SetBackgroundColor(global::Android.Graphics.Color.Transparent);
            platformView.SetBackground(ContextCompat.GetDrawable(Context, global::Android.Resource.Color.Transparent));
            platformView.SetPadding(0, 0, 0, 0);

            // The cursor is tinted only on API 29 and above, the level where TextCursorDrawable
            // can be read.
            if ((int)Build.VERSION.SdkInt >= 29)
            {
                (platformView as global::Android.Widget.TextView).TextCursorDrawable.SetTint((int)SenseColors.IxdalinBlue.ToAndroid());
            }

            platformView.TextAlignment = global::Android.Views.TextAlignment.ViewStart;
            platformView.FocusChange += PlatformView_FocusChange;
        }

        /// <summary>
        /// Only the entry that currently has focus keeps the callback. Losing focus clears it, so
        /// an unfocused entry never scrolls when the keyboard changes.
        /// </summary>
        private void PlatformView_FocusChange(object sender, global::Android.Views.View.FocusChangeEventArgs e)
        {
            if (e.HasFocus)
            {
                _globalLayoutListener.KeyboardHeightChanged = (height) => OnKeyboardHeightChanged(height);
            }
            else
            {
                _globalLayoutListener.KeyboardHeightChanged = null;
            }
        }
        private void OnKeyboardHeightChanged(float keyboardHeight)
        {
            // A height of zero or less means the keyboard is hidden, so nothing scrolls.
            if (keyboardHeight > 0)
            {
                ScrollEntryUp();
            }
        }
        private void ScrollEntryUp()
        {
            if (PlatformView != null)
            {
                double y = 0;
                KeyboardView keyboardView = null;
                Microsoft.Maui.Controls.ScrollView scrollView = null;
                var parent = (VirtualView as Microsoft.Maui.Controls.Element)?.Parent;

                // The loop walks up through the ancestors that are Views and adds each one's Y,
                // which gives the entry container's offset. It stops at the first ancestor that is
                // not a View, such as a page. If views are nested, the outermost KeyboardView or
                // ScrollView wins, because later matches overwrite earlier ones.
                while (parent != null && parent is Microsoft.Maui.Controls.View)
                {
                    if (parent is KeyboardView)
                    {
                        keyboardView = parent as KeyboardView;
                    }

                    if (parent is Microsoft.Maui.Controls.ScrollView)
                    {
                        scrollView = parent as Microsoft.Maui.Controls.ScrollView;
                    }

                    y += (parent as Microsoft.Maui.Controls.View).Y;
                    parent = parent.Parent;
                }

                // Scrolling happens only inside a ScrollView, and is skipped when an enclosing
                // KeyboardView already resizes itself for the keyboard.
                if (scrollView != null && (keyboardView == null || !keyboardView.CanResizeOnKeyboardShown))
                {
                    var screenSize = new global::Android.Graphics.Point();
                    _activity.WindowManager?.DefaultDisplay?.GetSize(screenSize);
                    var rectangle = new global::Android.Graphics.Rect();
                    var view = _activity.FindViewById(global::Android.Resource.Id.Content);

                    if (view == null)
                    {
                        return;
                    }

                    view.GetWindowVisibleDisplayFrame(rectangle);

                    // The visible frame's bottom is in pixels, so dividing by density gives dp.
                    // Example: y=400, Frame.Y=20, Frame.Height=40, so the item bottom is 460. With
                    // ScrollY=0, Bottom=900 and density 2, the screen bottom is 450. Then diff =
                    // 460 - 450 + 24*2 = 58, so the view scrolls to 58.
                    var density = global::Android.Content.Res.Resources.System?.DisplayMetrics?.Density ?? 1;
                    var bottomScreen = rectangle.Bottom / density;

                    var itemBottomPosition = y + VirtualView.Frame.Y + VirtualView.Frame.Height;
                    var scrollViewBottomPosition = scrollView.ScrollY + bottomScreen;
                    var diff = itemBottomPosition - scrollViewBottomPosition + (EntryBottomSpace * density);

                    if (diff > 0)
                    {
                        _ = scrollView.ScrollToAsync(0, scrollView.ScrollY + diff, true);
                    }
                }
            }
        }
    }
}
