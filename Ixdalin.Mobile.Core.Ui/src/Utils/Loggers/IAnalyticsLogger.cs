/*
 * Contract for analytics: setting the user id and tracking exceptions and named events. Each
 * tracking call has an overload that also takes a dictionary of extra keys and values.
 */
using System.Collections.Generic;

namespace Ixdalin.Mobile.Core.Ui.Utils.Loggers
{
    public interface IAnalyticsLogger
    {
        void SetUserId(string id);
        void TrackError(System.Exception e);
        void TrackError(System.Exception e, Dictionary<string, object> extraKeysAndValues);
        void TrackEvent(string eventName);
        void TrackEvent(string eventName, Dictionary<string, object> parameters);
    }
}
