/*
 * Reads and updates device-wide constellation values: icon, device name, legislation country code
 * and address, plus a write-only time zone update. Reads return a typed Response and updates a
 * plain Response.
 */
using Ixdalin.Mobile.Sdk.Core.Models;
using System.Threading.Tasks;
using Ixdalin.Mobile.Sdk.VentilationControl.Responses;

namespace Ixdalin.Mobile.Sense.Logic.Devices.Internal.Interfaces;

/// <remarks>
///     internal: Only exposed the logic layer through <see cref="ILogicCreationFactory" />.
///     Use this component through <see cref="IViewModelFactory" />.
/// </remarks>
internal interface IConstellationManager
{
    Task<Response<string>> GetGlobalConstellationIconAsync();

    Task<Response<string>> GetGlobalConstellationDeviceNameAsync();

    Task<Response<string>> GetGlobalConstellationLegislationCountryCodeAsync();

    /// <summary>
    /// Reading yields an AddressResponse, while the address update takes an Address, so the two
    /// directions use different types.
    /// </summary>
    Task<Response<AddressResponse>> GetGlobalConstellationAddressAsync();

    Task<Response> UpdateGlobalConstellationIconAsync(string icon);

    Task<Response> UpdateGlobalConstellationDeviceNameAsync(string name);

    Task<Response> UpdateGlobalConstellationLegislationCountryAsync(string legislationCountryCode);

    Task<Response> UpdateGlobalConstellationAddressAsync(Address address);

    Task<Response> UpdateGlobalTimeZoneAsync(string posixTimeZoneString);
}
