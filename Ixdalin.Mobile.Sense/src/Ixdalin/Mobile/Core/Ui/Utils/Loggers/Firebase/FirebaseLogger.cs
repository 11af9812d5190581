using System;
using System.Collections.Generic;
using Plugin.Firebase.Analytics;
using Plugin.Firebase.Crashlytics;

namespace Ixdalin.Mobile.Core.Ui.Utils.Loggers.Firebase
{
    /// <summary>
    /// Sends analytics events to Firebase Analytics and errors to Firebase Crashlytics. The extra
    /// keys of an error are set as Crashlytics custom keys before it is recorded.
    /// </summary>
    public class FirebaseLogger : IAnalyticsLogger
    {
        public void SetUserId(string id)
        {
            CrossFirebaseAnalytics.Current.SetUserId(id);
            CrossFirebaseCrashlytics.Current.SetUserId(id);
        }

        public void TrackError(Exception e)
        {
            TrackError(e, new Dictionary<string, object>());
        }

        public void TrackError(Exception e, Dictionary<string, object> extraKeysAndValues)
        {
            if (e == null)
            {
                return;
            }

            foreach (var keyAndValue in extraKeysAndValues ?? new Dictionary<string, object>())
            {
                CrossFirebaseCrashlytics.Current.SetCustomKey(keyAndValue.Key, keyAndValue.Value?.ToString() ?? string.Empty);
            }

            CrossFirebaseCrashlytics.Current.RecordException(e);
        }

        public void TrackEvent(string eventName)
        {
            TrackEvent(eventName, new Dictionary<string, object>());
        }

        public void TrackEvent(string eventName, Dictionary<string, object> parameters)
        {
            CrossFirebaseAnalytics.Current.LogEvent(eventName, parameters);
        }
    }
}
