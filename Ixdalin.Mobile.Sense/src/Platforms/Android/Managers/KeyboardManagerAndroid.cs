/*
 * Passes keyboard height changes to shared code by forwarding the assigned callback to a single
 * GlobalLayoutListener, created on the current activity the first time a callback is set.
 */
using Android.App;
using Ixdalin.Mobile.Core.Ui.Managers;
using Ixdalin.Mobile.Sense.Platforms.Android.Listeners;

namespace Ixdalin.Mobile.Sense.Platforms.Android.Managers
{
    public class KeyboardManagerAndroid : IKeyboardManager
    {
        private GlobalLayoutListener _globalLayoutListener;

        private Action<float> _keyboardHeightChanged;
        public Action<float> KeyboardHeightChanged
        {
            get
            {
                return _keyboardHeightChanged;
            }
            set
            {
                _keyboardHeightChanged = value;
                // The listener is created only once. Later assignments only replace its callback,
                // so it stays bound to the activity that was current at the first assignment, and
                // assigning null stops the reports.
                if (_globalLayoutListener == null)
                {
                    _globalLayoutListener = new GlobalLayoutListener((Activity)Microsoft.Maui.ApplicationModel.Platform.CurrentActivity);
                }
                _globalLayoutListener.KeyboardHeightChanged = KeyboardHeightChanged;
            }
        }
    }
}
