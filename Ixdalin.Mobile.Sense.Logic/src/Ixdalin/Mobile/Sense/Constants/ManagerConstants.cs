/*
 * Timing limits, polling delays, a name length limit, a database file name, a time format and a
 * country code used by the managers.
 */
namespace Ixdalin.Mobile.Sense.Constants;

internal static class ManagerConstants
{
    /// <summary>
    /// 5 * 60 gives 300 seconds, which is five minutes.
    /// </summary>
    public const int MaxAmountOfTimeToAuthoriseInSeconds = 5 * 60;
    public const int WaitTimeForAuthorisationStateFetchInMilliseconds = 1000;
    public const int ErrorPollingDelayInMilliseconds = 3000;
    public const int WavesCalibrationPollingDelayInMilliseconds = 1000;
    public const int LoginRefreshTimeInMinutes = 30;
    public const int MaxLocalDeviceNameLength = 19;
    public const string ReportsDatabaseName = "reports.db";
    public const string SliderHourFormat = "HH:mm:ss";
    public const string BelgiumCountryCode = "BE";
}
