/*
 * LED feedback repeat modes: always off, always on, or time interval.
 */
namespace Ixdalin.Mobile.Sense.Logic.Devices.Enums;

public enum RepeatLedFeedbackEnum
{
    AlwaysOff,
    AlwaysOn,
    TimeInterval
}
