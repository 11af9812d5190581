using System;
namespace Ixdalin.Mobile.Sdk.IotData.Helpers
{
    public static class DateTimeRoundDown {
        /// <summary>
        /// Returns a DateTime truncated to a multiple of a given number of minutes.
        /// 
        /// <example>
        /// Example:
        /// <code>
        /// var date = DateTime.UtcNow.RoundDown(5)
        /// </code>
        /// </example>
        /// </summary>
        public static DateTime RoundDown(this DateTime dateTime, int delta) {
            // Seconds and sub-second parts are dropped and Kind is kept. With delta 5,
            // 10:47:33 gives 10:45:00; a delta of zero throws DivideByZeroException.
            return new DateTime(dateTime.Year, dateTime.Month, dateTime.Day, dateTime.Hour, (dateTime.Minute / delta) * delta, 0, dateTime.Kind);
        }
    }
}
