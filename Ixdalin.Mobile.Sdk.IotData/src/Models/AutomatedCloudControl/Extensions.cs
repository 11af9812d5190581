/*
 * Converts between text and TimeSpan so the schedule models can store times as strings.
 */
using System;
using System.Globalization;

namespace Ixdalin.Mobile.Sdk.IotData.Models.AutomatedCloudControl
{
    public static class Extensions
    {
        /// <summary>
        /// Parses with the invariant culture and returns null on failure, including null input, so
        /// each caller picks its own fallback.
        /// </summary>
        public static TimeSpan? ToTimeSpan(this string value)
        {
            if (TimeSpan.TryParse(value, CultureInfo.InvariantCulture, out var timeOfDay))
            {
                return timeOfDay;
            }

            return null;
        }

        public static string ToTimeOfDay(this TimeSpan value)
        {
            // Custom TimeSpan formats drop the sign, so a negative span gets a literal minus:
            // -01:30 formats as "-01:30:00".
            var durationFormatSpecifier = ((value < TimeSpan.Zero)
                ? @"\-"
                : string.Empty) + @"hh\:mm\:ss";

            return value.ToString(durationFormatSpecifier);
        }
    }
}
