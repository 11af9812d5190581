/*
 * Names four error code strings as static readonly fields, so calling code can compare returned
 * codes against named values.
 */
namespace Ixdalin.Mobile.Sdk.IotData.Utils
{
    public static class IoTDataErrorConstants
    {
        public static readonly string UnsupportedAction = "E8000";
        public static readonly string RequestNotAllowed = "E1000";
        public static readonly string EmailAlreadyExists = "E1059";
        public static readonly string DeviceAlreadyAdded = "E1047";
    }
}
