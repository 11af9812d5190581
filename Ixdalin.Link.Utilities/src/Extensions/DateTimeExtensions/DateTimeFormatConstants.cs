/*
 * Shared format string for dates and times, with the day first.
 */
namespace Ixdalin.Link.Utilities.Extensions.DateTimeExtensions;

public static class DateTimeFormatConstants
{
    public const string DateTimeFormat = "dd/MM/yyyy HH:mm tt";
}
