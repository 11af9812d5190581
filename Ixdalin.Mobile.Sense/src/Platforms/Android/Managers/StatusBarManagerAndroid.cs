/*
 * Switches the Android status bar between a dark style (light icons over a given colour, or
 * GradientBlueTop by default) and a light style (dark icons over StatusBarBackground). Both
 * methods return at once below API 23 and otherwise post their work to the main thread. There,
 * GetCurrentWindow prepares the current activity's window to draw its own status bar background
 * before the flags and colour are set. The activity is resolved on first use and then cached.
 */
using Android.App;
using Android.OS;
using Android.Views;
using Microsoft.Maui.Controls;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Graphics;
using Ixdalin.Mobile.Core.Ui.Managers;
using Ixdalin.Mobile.Sense.Constants;
using ColorExtensions = Microsoft.Maui.Controls.Compatibility.Platform.Android.ColorExtensions;
using ViewCompat = AndroidX.Core.View.ViewCompat;

namespace Ixdalin.Mobile.Sense.Platforms.Android.Managers
{
    public class StatusBarManagerAndroid : IStatusBarManager
    {
        public object Toolbar { get; set; }

        private Activity _activity;
        private Activity Activity => _activity ?? (_activity = Platform.CurrentActivity);

        public void SetDarkTheme(Color backgroundColor = null)
        {
            // The LightStatusBar flag needs API 23, so older versions keep the system's default
            // status bar.
            if ((int)Build.VERSION.SdkInt < 23)
                return;

            Microsoft.Maui.Controls.Device.BeginInvokeOnMainThread(() =>
            {
                var currentWindow = GetCurrentWindow();
                if (currentWindow != null)
                {
                    // Visible is zero, so assigning it clears LightStatusBar and every other UI
                    // flag, which gives light status bar icons.
                    currentWindow.DecorView.SystemUiVisibility = (StatusBarVisibility)SystemUiFlags.Visible;
                    currentWindow.SetStatusBarColor(backgroundColor != null ? ColorExtensions.ToAndroid(backgroundColor) : ColorExtensions.ToAndroid(SenseColors.GradientBlueTop));
                }
            });
        }

        public void SetLightTheme()
        {
            if ((int)Build.VERSION.SdkInt < 23)
                return;

            Microsoft.Maui.Controls.Device.BeginInvokeOnMainThread(() =>
            {
                var currentWindow = GetCurrentWindow();
                if (currentWindow != null)
                {
                    currentWindow.DecorView.SystemUiVisibility = (StatusBarVisibility)SystemUiFlags.LightStatusBar;
                    currentWindow.SetStatusBarColor(ColorExtensions.ToAndroid(SenseColors.StatusBarBackground));
                }
            });
        }

        private global::Android.Views.Window GetCurrentWindow()
        {
            var window = Activity?.Window;
            if (window == null)
                return null;

            // Translucent status has to be cleared and DrawsSystemBarBackgrounds added, or
            // SetStatusBarColor has no visible effect.
            window.ClearFlags(WindowManagerFlags.TranslucentStatus);

            window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);
            return window;
        }
    }
}
