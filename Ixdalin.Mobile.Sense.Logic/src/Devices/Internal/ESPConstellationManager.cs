/*
 * Reads and writes the device-wide settings of one ESP device (icon, name, legislation country
 * code, address and time zone) over its local network. Every public method first looks up the
 * connection info stored for _deviceId. If there is none, it returns a NoConnectionInfo error
 * without contacting the device, so the device must already have an entry, which
 * ESPAuthorisationManager writes when authorisation succeeds. Otherwise each call builds a new
 * service from the factory, and any exception is logged and returned as an error response rather
 * than thrown. Device names are cut to a UTF-8 byte limit before sending, and time-zone writes are
 * checked by reading the value back.
 */
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Responses;
using Ixdalin.Mobile.Sdk.VentilationControl.Services;
using Ixdalin.Mobile.Core.Logic.Managers;
using Ixdalin.Mobile.Sense.Constants;
using Ixdalin.Mobile.Sense.Logic.Constants;
using Ixdalin.Mobile.Sense.Logic.Extensions;
using Ixdalin.Mobile.Sense.Logic.Managers.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Repositories;
using Ixdalin.Mobile.Sdk.Core.Logging;
using Ixdalin.Mobile.Sense.Logic.Devices.Internal.Interfaces;
using System.Text;

namespace Ixdalin.Mobile.Sense.Logic.Devices.Internal;

/// <summary>
/// Constellation Manager for ESP devices
/// </summary>
internal class ESPConstellationManager : IConstellationManager
{
    /// <summary>
    /// Every method uses these two together. The repository supplies the address and key for
    /// _deviceId, and the factory wraps them in a new service on each call, so no service or
    /// connection is kept between calls.
    /// </summary>
    private readonly ILocalConnectionInfoRepository _localConnectionInfoRepository;
    private readonly IHttpClientFactory _clientFactory;
    private readonly ILogger _logger;
    private readonly Guid _deviceId;

    internal ESPConstellationManager(Guid deviceId, ILocalConnectionInfoRepository localConnectionInfoRepository, IHttpClientFactory clientFactory, ILogger logger)
    {
        _deviceId = deviceId;
        _localConnectionInfoRepository = localConnectionInfoRepository;
        _clientFactory = clientFactory;
        _logger = logger;
    }
    
    /// <inheritdoc/>
    /// <remarks>Wrapper for the EspService</remarks>
    public async Task<Response<string>> GetGlobalConstellationIconAsync()
    {
        // The lookup runs on every call instead of being cached, so connection info stored again
        // for this device, for example after re-authorising, takes effect on the next call.
        var connection = _localConnectionInfoRepository.GetLocalConnectionInfoForId(_deviceId);
        // A missing entry is treated as a normal outcome, not an exception. It returns before the
        // try block, so nothing is logged.
        if (connection == null)
        {
            return new Response<string>(default, AppErrorConstants.NoConnectionInfo);
        }
        
        try
        {
            var espService = _clientFactory.CreateEspServiceFor(connection);
            
            var response = await espService.GetDeviceIconAsync().ExecuteBlockingCall().ConfigureAwait(false);
            // The device's value is wrapped as a successful response. Failures arrive as
            // exceptions and are handled by the catch below.
            return response.AsResponse();
        }
        catch (Exception exception)
        {
            _logger.LogError(exception);
            // Because the error is logged here and returned as a Response, callers learn of
            // failures only through that Response and never through a thrown exception.
            return exception.AsErrorResponse<string>();
        }
    }
    
    /// <inheritdoc/>
    /// <remarks>Wrapper for the EspService</remarks>
    public async Task<Response<string>> GetGlobalConstellationDeviceNameAsync()
    {
        var connection = _localConnectionInfoRepository.GetLocalConnectionInfoForId(_deviceId);
        if (connection == null)
        {
            return new Response<string>(default, AppErrorConstants.NoConnectionInfo);
        }
        
        try
        {
            var espService = _clientFactory.CreateEspServiceFor(connection);
            
            var response = await espService.GetDeviceNameAsync().ExecuteBlockingCall().ConfigureAwait(false);
            return response.AsResponse();
        }
        catch (Exception e)
        {
            _logger.LogError(e);
            return e.AsErrorResponse<string>();
        }
    }
    
    /// <inheritdoc/>
    /// <remarks>Wrapper for the EspService</remarks>
    public async Task<Response<string>> GetGlobalConstellationLegislationCountryCodeAsync()
    {
        var connection = _localConnectionInfoRepository.GetLocalConnectionInfoForId(_deviceId);
        if (connection == null)
        {
            return new Response<string>(default, AppErrorConstants.NoConnectionInfo);
        }
        
        try
        {
            var espService = _clientFactory.CreateEspServiceFor(connection);
            
            var response = await espService.GetLegislationCountryCodeAsync().ExecuteBlockingCall().ConfigureAwait(false);
            return response.AsResponse();
        }
        catch (Exception e)
        {
            _logger.LogError(e);
            return e.AsErrorResponse<string>();
        }
    }
    
    /// <inheritdoc/>
    /// <remarks>Wrapper for the EspService</remarks>
    public async Task<Response<AddressResponse>> GetGlobalConstellationAddressAsync()
    {
        var connection = _localConnectionInfoRepository.GetLocalConnectionInfoForId(_deviceId);
        if (connection == null)
        {
            return new Response<AddressResponse>(default, AppErrorConstants.NoConnectionInfo);
        }
        
        try
        {
            var espService = _clientFactory.CreateEspServiceFor(connection);
            
            var response = await espService.GetDeviceAddressAsync().ExecuteBlockingCall().ConfigureAwait(false);
            return response.AsResponse();
        }
        catch (Exception exception)
        {
            _logger.LogError(exception);
            return exception.AsErrorResponse<AddressResponse>();
        }
    }

    /// <inheritdoc/>
    /// <remarks>Wrapper for the EspService</remarks>
    public async Task<Response> UpdateGlobalConstellationIconAsync(string icon)
    {
        var connection = _localConnectionInfoRepository.GetLocalConnectionInfoForId(_deviceId);
        if (connection == null)
        {
            return new Response(default, AppErrorConstants.NoConnectionInfo);
        }
        
        try
        {
            var espService = _clientFactory.CreateEspServiceFor(connection);
            
            await espService.SetDeviceIconAsync(icon).ExecuteBlockingCall().ConfigureAwait(false);
            // No result is read back from the device, so reaching this line without an exception
            // counts as success.
            return new Response();
        }
        catch (Exception exception)
        {
            _logger.LogError(exception);
            return exception.AsErrorResponse();
        }
    }
    
    /// <inheritdoc/>
    /// <remarks>Wrapper for the EspService</remarks>
    public async Task<Response> UpdateGlobalConstellationDeviceNameAsync(string name)
    {
        var connection = _localConnectionInfoRepository.GetLocalConnectionInfoForId(_deviceId);
        if (connection == null)
        {
            return new Response(default, AppErrorConstants.NoConnectionInfo);
        }
        
        try
        {
            var espService = _clientFactory.CreateEspServiceFor(connection);
            // The limit counts UTF-8 bytes, not characters, so a name with accented or non-Latin
            // characters can be cut to fewer characters than the limit.
            var deviceName = TruncateToUtf8ByteLength(name, ManagerConstants.MaxLocalDeviceNameLength);
            await espService.SetDeviceNameAsync(deviceName).ExecuteBlockingCall().ConfigureAwait(false);
            return new Response();
        }
        catch (Exception exception)
        {
            _logger.LogError(exception);
            return exception.AsErrorResponse();
        }
    }
    
    /// <summary>
    /// Removes trailing characters one at a time until the UTF-8 encoding fits in maxLength bytes.
    /// Example with a limit of 4: "café" takes 5 bytes because é takes 2, so one pass drops the é
    /// and returns "caf" at 3 bytes. A string already within the limit is returned unchanged, and a
    /// limit of 0 gives an empty string.
    /// </summary>
    internal static string TruncateToUtf8ByteLength(string locName, int maxLength)
    {
        // A null name makes GetByteCount throw ArgumentNullException. When called from
        // UpdateGlobalConstellationDeviceNameAsync, that exception lands in its catch and becomes
        // an error response.
        var length = Encoding.UTF8.GetByteCount(locName);
        
        if (length <= maxLength)
            return locName;

        while (length > maxLength)
        {
            locName = locName.Substring(0, locName.Length - 1);
            // The byte count is computed again after each removal because a single character can
            // take from one to several bytes.
            length = Encoding.UTF8.GetByteCount(locName);
        }

        return locName;
    }

    /// <inheritdoc/>
    /// <remarks>Wrapper for the EspService</remarks>
    public async Task<Response> UpdateGlobalConstellationLegislationCountryAsync(string legislationCountryCode)
    {
        var connection = _localConnectionInfoRepository.GetLocalConnectionInfoForId(_deviceId);
        if (connection == null)
        {
            return new Response(default, AppErrorConstants.NoConnectionInfo);
        }
        
        try
        {
            var espService = _clientFactory.CreateEspServiceFor(connection);

            await espService.SetLegislationCountryCodeAsync(legislationCountryCode).ExecuteBlockingCall().ConfigureAwait(false);
            return new Response();
        }
        catch (Exception exception)
        {
            _logger.LogError(exception);
            return exception.AsErrorResponse();
        }
    }
    
    /// <inheritdoc/>
    /// <remarks>Wrapper for the EspService</remarks>
    public async Task<Response> UpdateGlobalConstellationAddressAsync(Address address)
    {
        var connection = _localConnectionInfoRepository.GetLocalConnectionInfoForId(_deviceId);
        if (connection == null)
        {
            return new Response(default, AppErrorConstants.NoConnectionInfo);
        }

        try
        {
            var espService = _clientFactory.CreateEspServiceFor(connection);
            
            await espService.SetDeviceAddressAsync(address).ExecuteBlockingCall().ConfigureAwait(false);
            
            return new Response();
        }
        catch (Exception exception)
        {
            _logger.LogError(exception);
            return exception.AsErrorResponse();
        }
    }

    /// <inheritdoc/>
    /// <remarks>Wrapper for the SenseService</remarks>
    public async Task<Response> UpdateGlobalTimeZoneAsync(string posixTimeZoneString)
    {
        var connection = _localConnectionInfoRepository.GetLocalConnectionInfoForId(_deviceId);
        if (connection == null)
        {
            return new Response(default, AppErrorConstants.NoConnectionInfo);
        }
        
        try
        {
            // The time zone goes through the sense service instead of the ESP service that the
            // other methods use, but it is built from the same stored connection info.
            var senseService = _clientFactory.CreateSenseServiceFor(connection);
            
            await senseService.SetGlobalTimeZoneAsync(posixTimeZoneString).ExecuteBlockingCall().ConfigureAwait(false);

            // Reading the date-time settings back means success requires the device to report the
            // new value, not merely that the set call returned.
            var result = await senseService.GetGlobalDateTimeAsync();            
            // This is an exact, case-sensitive string match, so a device that returns the POSIX
            // string in any different form is reported as a failure.
            if (result.Timezone == posixTimeZoneString)
            {
                return new Response();
            }
            else
            {
                // Throwing here sends the mismatch through the same catch as transport errors, so
                // it is logged and returned with the same error code.
                throw new Exception($"Updating the global time zone for the device has failed. Value used: \"{posixTimeZoneString}\"; Value returned: \"{result.Timezone}\".");
            }
        }
        catch (Exception ex)
        {
            _logger.LogError(ex);
            // Unlike the other methods, this one passes an explicit error code, so every time-zone
            // failure, including a read-back mismatch, maps to that code.
            return ex.AsErrorResponse("E9600");
        }
    }
}
