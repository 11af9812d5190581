/*
 * Public contract an app uses to configure a unit. It can scan for Wi-Fi networks and join one;
 * read and set date, time zone, address, name, icon and legislation country; reset or
 * factory-reset the unit; read and clear errors; switch access-point mode; and read firmware,
 * sensor and live data. The join call defaults to open security, an empty username and seconds =
 * 15.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Enums;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Requests;
using Ixdalin.Mobile.Sdk.VentilationControl.Responses;

namespace Ixdalin.Mobile.Sdk.VentilationControl.Services
{
    /// <summary>
    /// Only the two Wi-Fi calls take a CancellationToken. Every other call runs to completion or
    /// failure through its awaited task.
    /// </summary>
    public interface IEspService
    {
        #region Set WiFi
        /// <summary>
        /// Gets list of available Wi-Fi networks from the device
        /// </summary>
        Task<List<WifiModel>> GetDeviceWifiListAsync(CancellationToken cancellationToken);

        /// <summary>
        /// Links the device to wifi.
        /// </summary>
        Task<WifiConfiguration> LinkDeviceToHomeWifiAsync(CancellationToken cancellationToken, string ssid, string password,
            WifiSecurityEnum security = WifiSecurityEnum.Open, string username = "", int seconds = 15);
        #endregion

        #region Global
        Task<GlobalDateTimeResponse> GetGlobalDateTimeAsync();
        /// <summary>
        /// The date-time and time-zone setters return a GlobalResult, while the address, name, icon
        /// and legislation setters return a bare Task.
        /// </summary>
        Task<GlobalResult> SetGlobalDateTimeAsync(GlobalDateTimeRequest globalDateTime);
        Task<GlobalResult> SetGlobalTimeZoneAsync(string timeZoneInfo);
        Task SetDeviceAddressAsync(Address address);
        Task<AddressResponse> GetDeviceAddressAsync();
        Task<string> GetDeviceNameAsync();
        Task<string> GetDeviceIconAsync();
        Task SetDeviceNameAsync(string deviceName);
        Task SetDeviceIconAsync(string deviceIcon);
        Task SetLegislationCountryCodeAsync(string countryCode);
        Task<string> GetLegislationCountryCodeAsync();
        /// <summary>
        /// Offers two levels of reset, a plain one and a factory one, each answered with a
        /// GlobalResult.
        /// </summary>
        Task<GlobalResult> DeviceResetAsync();
        Task<GlobalResult> DeviceFactoryResetAsync();
        #endregion

        #region Error
        Task<List<Models.Error>> GetErrorListAsync();
        Task<GlobalResult> ClearErrorListAsync();
        #endregion

        #region Device security
        Task<bool> ValidateAuthenticationKeyAsync();
        #endregion

        #region Modes

        #region AP Mode
        Task StartApModeAsync();
        Task StopApModeAsync();
        /// <summary>
        /// Access-point mode and client mode status are read separately, each into its own model.
        /// </summary>
        Task<ApModeStatus> GetApModeInformationAsync();
        Task<ClientModeStatus> GetClientModeInformationAsync();
        #endregion

        Task<Version> GetFirmwareVersion();


        Task ResetSettingsAndGoToApModeAsync();

        #endregion

        Task<WifiConfiguration> GetWifiConfigurationAsync();
        Task<List<SensorInfoResponse>> GetSensorInfoAsync();
        Task<List<SensorInfoResponse>> GetLiveDataAsync();
        Task UpdateSoftwareAsync();
        /// <summary>
        /// Returns the raw HttpResponseMessage, so the caller must read the status code of the
        /// reply itself.
        /// </summary>
        Task<HttpResponseMessage> PingDeviceAsync();
    }
}
