using Ixdalin.Mobile.Sdk.VentilationControl.Models;
using RepeatLedFeedbackEnum = Ixdalin.Mobile.Sense.Logic.Devices.Enums.RepeatLedFeedbackEnum;

namespace Ixdalin.Mobile.Sense.Logic.Mappers
{
    /// <summary>
    /// Extension to map Repeat led feedback value between MP and MAUI view
    /// </summary>
    public static class DisplayTimeMapper
    {
        /// <summary>
        /// Maps from DisplayTime as sent by MoonProxy to RepeatLedFeedback enum
        /// </summary>
        /// <param name="source">DisplayTime model as sent by MoonProxy</param>
        /// <returns>Repeating led value the MAUI UI should show</returns>
        public static RepeatLedFeedbackEnum ToRepeatLedFeedbackEnum(this DisplayTime source)
        {
            // Enable with a positive Time is an interval, Enable with Time zero or less is always
            // on, and disabled is always off whatever Time holds.
            if (source.Enable)
            {
                if (source.Time > 0)
                {
                    return RepeatLedFeedbackEnum.TimeInterval;
                }

                return RepeatLedFeedbackEnum.AlwaysOn;
            }

            return RepeatLedFeedbackEnum.AlwaysOff;
        }

        /// <summary>
        /// Maps from a RepeatLedFeedbackEnum value to DisplayTime format to be sent to MoonProxy
        /// </summary>
        /// <param name="source">Repeat led value the MAUI UI should show</param>
        /// <param name="time">Time in seconds value when source is TimeInterval</param>
        /// <returns>DisplayTime model to be sent to MoonProxy</returns>
        public static DisplayTime ToDisplayTime(this RepeatLedFeedbackEnum source, int? time = null)
        {
            switch (source)
            {
                case RepeatLedFeedbackEnum.AlwaysOff:
                    return new DisplayTime() { Enable = false };
                case RepeatLedFeedbackEnum.TimeInterval:
                    // An interval with no time cannot be sent, so the caller gets null and has to
                    // check for it.
                    if (time == null)
                    {
                        return null;
                    }
                    return new DisplayTime() { Enable = true, Time = (int)time };
                // AlwaysOn and any other value are sent as enabled with Time 0, which maps back to
                // AlwaysOn.
                default:
                    return new DisplayTime() { Enable = true, Time = 0 };
            }
        }
    }
}
