using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sense.Logic.Managers.Devices.Interfaces;

namespace Ixdalin.Mobile.Sense.Extensions;

public static class IDeviceExtensions
{
    /// <summary>
    /// Each device type has its own constant so it can be tuned separately, even though all are 10
    /// s today.
    /// </summary>
    private const int SenseResetDelayInMilliseconds = 10_000;
    private const int WavesResetDelayInMilliseconds = 10_000;
    private const int HealthboxGoResetDelayInMilliseconds = 10_000;

    /// <summary>
    /// Gets the name of the access point network.
    /// </summary>
    /// <param name="device">The IDevice.</param>
    /// <returns>The name of the AP network of the device.</returns>
    public static string GetAPNetworkName(this IDevice device)
    {
        // The prefix and the warranty number are joined by an underscore. If device is null, both
        // null parts become empty and the result is just "_".
        return device?.GetDeviceTypeNetworkPrefix() + "_" + device?.Device.WarrantyNumber;
    }

    /// <summary>
    /// Gets the device type formatted for a network name.
    /// </summary>
    /// <param name="device">The IDevice.</param>
    /// <returns>The device type formatted for a network name.</returns>
    private static string GetDeviceTypeNetworkPrefix(this IDevice device)
    {
        // Other types use the lower-cased description with its first letter capitalised. For
        // example, a description of "WAVES" gives the prefix "Waves".
        return device.Device.DeviceType switch
        {
            DeviceType.HealthBoxGo => "HB_GO",
            _ => device.GetDeviceTypeString().CapitaliseFirstLetter()
        };
    }

    /// <summary>
    /// Gets the name of the authorisation id image to use.
    /// </summary>
    /// <param name="device">The IDevice.</param>
    /// <returns>The name of the authorisation id image to use.</returns>
    public static string GetAuthorisationIdImageName(this IDevice device)
    {
        // All image-name helpers append the same lower-case type suffix. A new device type
        // therefore needs an asset for every prefix below.
        return "authorisation_id_" + device.GetDeviceTypeString();
    }

    /// <summary>
    /// Gets the name of the authorisation procedure image to use.
    /// </summary>
    /// <param name="device">The IDevice.</param>
    /// <returns>The name of the authorisation procedure image to use.</returns>
    public static string GetAuthorisationProcedureImageName(this IDevice device)
    {
        return "authorisation_procedure_" + device.GetDeviceTypeString();
    }

    /// <summary>
    /// Gets the name of the authorize image to use.
    /// </summary>
    /// <param name="device">The IDevice.</param>
    /// <returns>The name of the authorize image to use.</returns>
    public static string GetAuthorizeImageName(this IDevice device)
    {
        return "authorize_" + device.GetDeviceTypeString();
    }

    /// <summary>
    /// Gets the name of the authorisation lock image to use.
    /// </summary>
    /// <param name="device">The IDevice.</param>
    /// <returns>The name of the authorisation lock image to use.</returns>
    public static string GetAuthorisationLockImageName(this IDevice device)
    {
        return "ic_authorisation_lock_" + device.GetDeviceTypeString();
    }

    /// <summary>
    /// Gets the name of the authorisation lock open image to use.
    /// </summary>
    /// <param name="device">The IDevice.</param>
    /// <returns>The name of the authorisation lock open image to use.</returns>
    public static string GetAuthorisationUnlockImageName(this IDevice device)
    {
        return "ic_authorisation_unlock_" + device.GetDeviceTypeString();
    }

    /// <summary>
    /// Gets the name of the configuration square image to use.
    /// </summary>
    /// <param name="device">The IDevice.</param>
    /// <returns>The name of the configuration square image to use.</returns>
    public static string GetConfigurationSquareImageName(this IDevice device)
    {
        return "ic_configuration_square_" + device.GetDeviceTypeString();
    }

    /// <summary>
    /// Gets the name of the linking failed image to use.
    /// </summary>
    /// <param name="device">The IDevice.</param>
    /// <returns>The name of the linking failed image to use.</returns>
    public static string GetLinkingFailedImageName(this IDevice device)
    {
        return "ic_linking_failure_" + device.GetDeviceTypeString();
    }

    /// <summary>
    /// Gets the name of the linking success image to use.
    /// </summary>
    /// <param name="device">The IDevice.</param>
    /// <returns>The name of the linking success image to use.</returns>
    public static string GetLinkingSuccessImageName(this IDevice device)
    {
        return "ic_linking_success_" + device.GetDeviceTypeString();
    }

    /// <summary>
    /// Gets the name of the WiFi image to use.
    /// </summary>
    /// <param name="device">The IDevice.</param>
    /// <returns>The name of the WiFi image to use.</returns>
    public static string GetWiFiImageName(this IDevice device)
    {
        return "ic_wifi_" + device.GetDeviceTypeString();
    }

    /// <summary>
    /// Gets the name of the warning image to use.
    /// </summary>
    /// <param name="device">The IDevice.</param>
    /// <returns>The name of the warning image to use.</returns>
    public static string GetWarningImageName(this IDevice device)
    {
        return "ic_warning_" + device.GetDeviceTypeString();
    }

    /// <summary>
    /// Gets the device type formatted for an image name.
    /// </summary>
    /// <param name="device">The IDevice.</param>
    /// <returns>The device type formatted for an image name.</returns>
    private static string GetDeviceTypeString(this IDevice device)
    {
        // ToLower uses the current culture, so the suffix can vary with the phone's locale.
        return device.Device.DeviceType.GetDescription().ToLower();
    }

    /// <summary>
    /// Gets the delay in milliseconds to wait after resetting a device.
    /// </summary>
    /// <param name="device">The selected device</param>
    /// <returns>The delay in milliseconds after resetting a device.</returns>
    public static int GetResetDelayInMilliseconds(this IDevice device)
    {
        // Callers wait this long after a reset. Unknown types throw instead of getting a default
        // delay.
        return device.Device.DeviceType switch
        {
            DeviceType.Sense => SenseResetDelayInMilliseconds,
            DeviceType.Waves => WavesResetDelayInMilliseconds,
            DeviceType.HealthBoxGo => HealthboxGoResetDelayInMilliseconds,
            _ => throw new NotSupportedException($"Device type {device.Device.DeviceType} is not yet supported.")
        };
    }

    /// <summary>
    /// Gets the translated device type
    /// </summary>
    /// <param name="device">The selected device</param>
    /// <param name="i18nManager">The translation manager</param>
    /// <returns>The translated value of the device type</returns>
    public static string GetTranslatedDeviceType(this IDevice device, Mobile.Core.Logic.Managers.II18nManager i18nManager)
    {
        // Returns null when device or its Device is null, instead of throwing.
        return device?.Device?.DeviceType.GetTranslation(i18nManager);
    }
}
