/*
 * Maps a device type to the name prefix of its error pages. Sense, Waves and HealthBoxGo share one
 * prefix, and unmapped types give an empty string.
 */
using Ixdalin.Mobile.Sdk.Core.Models;

namespace Ixdalin.Mobile.Core.Ui.Extensions;

public static class DeviceTypeExtensions
{
    public static string GetErrorFilePrefix(this DeviceType deviceType) =>
        deviceType switch
        {
            DeviceType.Sense or DeviceType.Waves or DeviceType.HealthBoxGo => "ESP",
            DeviceType.Skye => "SKYE",
            DeviceType.Skye2 => "SKYE2",
            _ => string.Empty
        };
}
