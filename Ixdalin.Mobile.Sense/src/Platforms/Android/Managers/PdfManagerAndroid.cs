/*
 * Opens a URL on Android by sending an ACTION_VIEW intent from the current activity. When no
 * installed app can handle it, the caller's error callback gets a translated message with code
 * E9002.
 */
using Android.Content;
using Microsoft.Maui.ApplicationModel;
using Ixdalin.Mobile.Core.Logic.Managers;
using Ixdalin.Mobile.Core.Ui.Managers;

namespace Ixdalin.Mobile.Sense.Platforms.Android.Managers
{
    public class PdfManagerAndroid : IPdfManager
    {
        private Context _context;
        /// <summary>
        /// Resolved on first use and then cached, so later calls keep that first activity even if
        /// another one becomes current.
        /// </summary>
        private Context Context => _context ?? (_context = Platform.CurrentActivity);

        /// <summary>
        /// Hands the URL to whichever installed app handles ACTION_VIEW for it.
        /// </summary>
        public void OpenPdf(string url, II18nManager iI18NManager, Action<string, string, Func<Task>, Func<Task>> handleErrorAction)
        {
            global::Android.Net.Uri path = global::Android.Net.Uri.Parse(url);
            Intent intent = new Intent(Intent.ActionView);
            intent.SetData(path);
            intent.AddFlags(ActivityFlags.GrantReadUriPermission);
            intent.AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearWhenTaskReset);
            try
            {
                Context.StartActivity(intent);
            }
            catch (ActivityNotFoundException)
            {
                var message = iI18NManager.Translate("settings_about_browser_not_found");
                // Both task arguments are passed as null.
                handleErrorAction.Invoke(message, "E9002", null, null);
            }
        }
    }
}
