/*
 * Names the cache keys for countries, residences, devices, rooms and setup data, and sets how long
 * each kind of cached data stays valid.
 */
using System;

namespace Ixdalin.Mobile.Sense.Logic.Constants;

internal static class CacheConstants
{
    public static string Countries = "Countries";
    public static string Residences = "Residences";
    public static string CurrentResidence = "CurrentResidence";
    public static string ResidenceDevices = "ResidenceDevices";
    public static string ResidenceComponents = "ResidenceComponents";
    public static string ResidenceRooms = "ResidenceRooms";
    public static string SetupSensorInfo = "SetupSensorInfo";
    public static string DevicesForUser = "DevicesForUser";
    /// <summary>
    /// It is the only key ending in an underscore, so it reads as a prefix rather than a complete
    /// key.
    /// </summary>
    public static string AddedDeviceSerial = "AddedDeviceSerial_";

    /// <summary>
    /// Lifetimes run from seven days (168 hours) for code lists down to fifteen minutes for a
    /// device that is initialising.
    /// </summary>
    public static class Expirations
    {
        public static TimeSpan CodeList = TimeSpan.FromDays(7);
        public static TimeSpan UserData = TimeSpan.FromHours(1);
        public static TimeSpan DeviceData = TimeSpan.FromMinutes(30);
        public static TimeSpan DeviceInitialising = TimeSpan.FromMinutes(15);
    }
}
