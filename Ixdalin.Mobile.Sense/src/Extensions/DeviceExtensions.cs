/*
 * Decides whether a device's firmware is older than the minimum version set for its type in
 * Constants. A Sense device whose product family subtype is "GLUE" is never reported as
 * deprecated, whatever its version.
 */
using System;
using System.Reflection;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sense.Constants;
using Device = Ixdalin.Mobile.Sdk.Core.Models.Device;

namespace Ixdalin.Mobile.Sense.Extensions;

public static class DeviceExtensions
{
    /// <summary>
    /// Only Waves, Sense and HealthBoxGo are handled; any other type throws NotSupportedException,
    /// and the message names this method through reflection.
    /// </summary>
    public static bool IsDeprecatedSoftwareVersion(this Device device)
    {
        // new Version throws on a null or unparseable firmware string. Components compare as
        // numbers, so 1.10 is newer than 1.9.
        return device.DeviceType switch
        {
            DeviceType.Waves => new Version(device.FirmwareVersion) < Constants.Constants.MinimumCompleteWavesVersion,
            DeviceType.Sense => new Version(device.FirmwareVersion) < Constants.Constants.MinimumCompleteSenseVersion
                                && device.ProductFamilySubtype != "GLUE",
            DeviceType.HealthBoxGo => new Version(device.FirmwareVersion) <
                                      Constants.Constants.MinimumCompleteHealthboxGoVersion,
            _ => throw new NotSupportedException($"{device.DeviceType} is not supported in {MethodBase.GetCurrentMethod()}")
        };
    }
}
