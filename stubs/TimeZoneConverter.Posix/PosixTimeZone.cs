// Stand-in for TimeZoneConverter.Posix: builds the POSIX TZ string (e.g. "<+01>-1<+02>,M3.5.0,M10.5.0/3") of a time zone.
namespace TimeZoneConverter.Posix;

public static class PosixTimeZone
{
    /// <summary>
    /// The zone's standard offset and, when it has daylight saving time now, the daylight offset
    /// and the rules of the two transitions. Zone names are written as numeric abbreviations.
    /// </summary>
    public static string FromTimeZoneInfo(TimeZoneInfo timeZone)
    {
        var standard = timeZone.BaseUtcOffset;
        var result = Abbreviation(standard) + Offset(standard);

        var now = DateTime.UtcNow;
        var rule = timeZone.GetAdjustmentRules().FirstOrDefault(r => r.DateStart <= now && r.DateEnd >= now);
        if (rule is null || rule.DaylightDelta == TimeSpan.Zero)
        {
            return result;
        }

        var daylight = standard + rule.DaylightDelta;
        result += Abbreviation(daylight);
        if (rule.DaylightDelta != TimeSpan.FromHours(1))
        {
            result += Offset(daylight);
        }

        return result + "," + Transition(rule.DaylightTransitionStart) + "," + Transition(rule.DaylightTransitionEnd);
    }

    // POSIX counts offsets west of Greenwich as positive, the opposite of UTC offsets.
    private static string Offset(TimeSpan utcOffset) => (utcOffset > TimeSpan.Zero ? "-" : string.Empty) + Time(utcOffset.Duration());

    private static string Abbreviation(TimeSpan utcOffset) =>
        "<" + (utcOffset < TimeSpan.Zero ? "-" : "+") + utcOffset.Duration().ToString(utcOffset.Minutes == 0 ? "hh" : "hhmm") + ">";

    private static string Time(TimeSpan time) => time.Minutes == 0 ? $"{(int)time.TotalHours}" : $"{(int)time.TotalHours}:{time.Minutes:D2}";

    private static string Transition(TimeZoneInfo.TransitionTime transition)
    {
        var date = transition.IsFixedDateRule
            ? $"J{new DateTime(2001, transition.Month, transition.Day).DayOfYear}"
            : $"M{transition.Month}.{transition.Week}.{(int)transition.DayOfWeek}";
        var time = transition.TimeOfDay.TimeOfDay;
        return time == TimeSpan.FromHours(2) ? date : date + "/" + Time(time);
    }
}
