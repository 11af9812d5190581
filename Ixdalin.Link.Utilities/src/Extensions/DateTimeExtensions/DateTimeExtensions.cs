/*
 * Date helpers: a priority bucket from the days left until a date, an inclusive range test, day
 * labels for a month, and tests for near equality by millisecond difference.
 */
using System;

namespace Ixdalin.Link.Utilities.Extensions.DateTimeExtensions;

public static class DateTimeExtensions
{
    public static PriorityByDate GetPriorityByDate(this DateTime? date)
    {
        if (date.HasValue)
        {
            // Days are counted by calendar date, so past dates give negative days and fall in
            // Critical. Ten days ahead is Critical, 20 is High, 45 is Medium, 90 is Low, and null
            // is Low.
            if ((date.Value.Date - DateTime.Today.Date).Days <= 14)
            {
                return PriorityByDate.Critical;
            }

            if ((date.Value.Date - DateTime.Today.Date).Days <= 30)
            {
                return PriorityByDate.High;
            }
            
            if ((date.Value.Date - DateTime.Today.Date).Days <= 60)
            {
                return PriorityByDate.Medium;
            }

            return PriorityByDate.Low;
        }

        return PriorityByDate.Low;
    }
    
    public static bool IsInRangeInclusive(this DateTime date, DateTime start, DateTime end)
    {
        return date >= start && date <= end;
    }

    public static string[] GetDaysOfWeek(this DateTime date)
    {
        var daysInMonth = DateTime.DaysInMonth(date.Year, date.Month);
        string[] days = new string[daysInMonth];

        for (var i = 0; i < daysInMonth; i++)
        {
            // The number counts up from 01, while the letter comes from date plus i days, so
            // Monday the 1st gives "01 M", "02 T".
            days[i] = $"{i + 1:D2} {date.DayOfWeek.ToString()[..1]}";
            date = date.AddDays(1);
        }
        
        return days;
    }

    public static bool AreEqual(this DateTime a, DateTime b)
    {
        return Math.Abs((a - b).TotalMilliseconds) < TimeSpan.FromMilliseconds(1).TotalMilliseconds;
    }
    
    public static bool AreEqual(this DateTime a, DateTime b, TimeSpan precision)
    {
        return Math.Abs((a - b).TotalMilliseconds) < precision.TotalMilliseconds;
    }
}
