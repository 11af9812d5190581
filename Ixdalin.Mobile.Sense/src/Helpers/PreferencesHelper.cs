using Ixdalin.Mobile.Sense.Logic.Models.Configuration;

namespace Ixdalin.Mobile.Sense.Helpers;

/// <summary>
/// Maps the clock setting to a .NET time format string.
/// </summary>
public static class PreferencesHelper
{
    /// <summary>
    /// Gets the datetime format by clock enum.
    /// </summary>
    /// <param name="clock">The clock enum.</param>
    /// <exception cref="NotImplementedException"></exception>
    /// <returns>The datetime format by clock enum.</returns>
    public static string GetDeviceDateTimeFormat(this ClockEnum clock)
    {
        // "tt" takes the AM/PM designator from the current culture. Any clock value other than the
        // two listed throws instead of falling back.
        return clock switch
        {
            ClockEnum.AM_PM => "h:mm tt", // Use 12 hour system with AM/PM notation.
            ClockEnum.Hour24 => "HH:mm", // Use 24 hour system
            _ => throw new NotImplementedException($"Clock format {clock} is not valid."),
        };
    }
}
