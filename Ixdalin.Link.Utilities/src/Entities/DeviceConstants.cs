/*
 * Shared device type and product family names. The family names are upper case.
 */
namespace Ixdalin.Link.Utilities.Entities;

public static class DeviceConstants
{
    public static string SenseDevice = "Sense";
    public static string SenseDeviceFamily = "SENSE";
    public static string WavesDeviceFamily = "WAVES";
}
