/*
 * Device configuration contract. It checks, watches and clears critical device errors, and reads
 * or writes the global constellation's address, legislation country, name, icon and time zone.
 * Most calls are async and return a Response, so callers can check whether they succeeded.
 */
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Responses;

namespace Ixdalin.Mobile.Sense.Logic.Managers.Interfaces;

public interface IConfigurationManager
{
    Task<Response<List<Error>>> CheckForCriticalDeviceErrorsAsync();
    /// <summary>
    /// Returns void and takes a CancellationToken, so the caller stops listening by cancelling that
    /// token.
    /// </summary>
    void StartListeningForCriticalDeviceErrors(CancellationToken cancellationToken);
    Task<Response> ClearDeviceErrorsAsync();
    Task<Response> UpdateGlobalConstellationAddressAsync(Address address);
    Task<Response> UpdateGlobalConstellationLegislationCountryAsync(string legislationCountryCode);
    /// <summary>
    /// This sets the global constellation name; UpdateDeviceNameAsync below is a separate call for
    /// the device name.
    /// </summary>
    Task<Response> UpdateGlobalConstellationDeviceNameAsync(string name);
    Task<Response> UpdateGlobalConstellationIconAsync(string icon);
    Task<Response<string>> GetGlobalConstellationLegislationCountryCodeAsync();

    Task<Response<AddressResponse>> GetGlobalConstellationAddressAsync();

    /// <summary>
    /// Configures the device
    /// </summary>
    void StartConfiguringDevice();

    /// <summary>
    /// Synchronous with no Response, so a failure cannot reach the caller through a return value.
    /// </summary>
    void UpdateClientDetails(string clientName);

    Task<Response> UpdateDeviceNameAsync(string deviceName);

    /// <summary>
    /// Updates the global constellation time zone
    /// </summary>
    /// <param name="posixTimeZoneString"></param>
    /// <returns></returns>
    Task<Response> UpdateGlobalTimeZoneAsync(string posixTimeZoneString);
}
