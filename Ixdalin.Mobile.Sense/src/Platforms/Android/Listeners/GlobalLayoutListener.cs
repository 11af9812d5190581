/*
 * Reports the on-screen keyboard height, in density-independent units, to one callback after each
 * layout pass of the activity's view tree. The constructor registers the listener on the decor
 * view's tree observer, so creating an instance is enough to start receiving passes. Each pass
 * measures the gap between the display height and the bottom of the visible window frame, divides
 * it by the screen density and hands the result to KeyboardHeightChanged.
 */
using Android.App;
using Android.Content.Res;
using Android.Graphics;
using Android.Views;

namespace Ixdalin.Mobile.Sense.Platforms.Android.Listeners
{
    public class GlobalLayoutListener : Java.Lang.Object, ViewTreeObserver.IOnGlobalLayoutListener
    {
        private readonly Activity _activity;

        public GlobalLayoutListener(Activity activity)
        {
            _activity = activity;

            // Fails fast when any link from the activity down to the tree observer is null,
            // because the registration below needs all of them.
            if (_activity?.Window?.DecorView?.ViewTreeObserver == null)
            {
                throw new InvalidOperationException($"{GetType().FullName}.Constructor: The {nameof(_activity)} or a follow up variable is null!");
            }

            (_activity.Window.DecorView.ViewTreeObserver).AddOnGlobalLayoutListener(this);
        }

        public Action<float> KeyboardHeightChanged { get; set; }
        
        public void OnGlobalLayout()
        {
            // With no subscriber, the measurement work is skipped.
            if (KeyboardHeightChanged == null)
            {
                return;
            }
            
            var point = new global::Android.Graphics.Point();
            _activity.WindowManager?.DefaultDisplay?.GetSize(point);

            var rect = new global::Android.Graphics.Rect();
            var contentView = (_activity.FindViewById(global::Android.Resource.Id.Content));
            if (contentView == null)
            {
                return;
            }
            contentView.GetWindowVisibleDisplayFrame(rect);

            // Example: a display height of 2000 px and a visible frame bottom of 1200 px give 800
            // px; at density 2.0 that becomes 400.
            int keyboard = point.Y - rect.Bottom;
            var heightInDp = keyboard / (Resources.System?.DisplayMetrics?.Density);

            // If the system density is unavailable, the division yields null and 1.0 is reported
            // instead of a measured height.
            var height = heightInDp ?? 1.0f;
            KeyboardHeightChanged(height);
        }
    }
}
