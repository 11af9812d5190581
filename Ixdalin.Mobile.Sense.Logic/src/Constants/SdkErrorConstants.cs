/*
 * SDK error codes for an already added device and a failed time zone update.
 */
namespace Ixdalin.Mobile.Sense.Logic.Constants;

public static class SdkErrorConstants
{
    public const string DeviceAlreadyAdded = "E1047";
    public const string TimeZoneUpdateFailed = "E9600";
}
