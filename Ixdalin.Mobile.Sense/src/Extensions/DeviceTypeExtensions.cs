/*
 * Maps a device type to its localised product name by passing a fixed translation key to the given
 * translation manager.
 */
using Ixdalin.Mobile.Core.Logic.Managers;
using Ixdalin.Mobile.Sdk.Core.Models;

namespace Ixdalin.Mobile.Sense.Extensions;

public static class DeviceTypeExtensions
{
    /// <summary>
    /// Get the translation value for the DeviceType 
    /// </summary>
    public static string GetTranslation(this DeviceType deviceType, II18nManager i18nManager)
    {
        // Any other device type returns an empty string without calling the manager.
        return deviceType switch
        {
            DeviceType.HealthBoxGo => i18nManager.Translate("product_hbgo"),
            DeviceType.Waves => i18nManager.Translate("product_waves"),
            DeviceType.Sense => i18nManager.Translate("product_sense"),
            _ => string.Empty
        };
    }
}
