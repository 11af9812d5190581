/*
 * Reads and writes a Sense device's dark-mode settings over the device's local connection. Each
 * call looks up the stored connection info for the device's id, builds a Sense service client from
 * it, sends one request and wraps the outcome in a Response. Settings read from the device are
 * mapped into the app's ESPDarkModeSettings model, and updates are mapped back into the SDK shape
 * before sending. Every failure is logged and returned as an error response rather than thrown.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;

using Ixdalin.Mobile.Sdk.Core.Logging;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Services;

using Ixdalin.Mobile.Core.Logic.Managers;

using Ixdalin.Mobile.Sense.Logic.Constants;
using Ixdalin.Mobile.Sense.Logic.Extensions;
using Ixdalin.Mobile.Sense.Logic.Models.Sense;
using Ixdalin.Mobile.Sense.Logic.Devices.Sense.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Repositories;


namespace Ixdalin.Mobile.Sense.Logic.Devices.Sense
{
    internal class SenseDarkModeManager : ISenseDarkModeManager
    {
        private readonly ILocalConnectionInfoRepository _localConnectionInfoRepository;
        private readonly IHttpClientFactory _clientFactory;
        private readonly ILogger _logger;
        /// <summary>
        /// Only the device's DeviceId is read, to key the connection lookup in both methods.
        /// </summary>
        private readonly Sdk.Core.Models.Device _device;

        internal SenseDarkModeManager(Sdk.Core.Models.Device device,
            ILocalConnectionInfoRepository localConnectionInfoRepository,
            IHttpClientFactory clientFactory,
            ILogger logger)
        {
            _device = device;
            _localConnectionInfoRepository = localConnectionInfoRepository;
            _clientFactory = clientFactory;
            _logger = logger;
        }

        public async Task<Response<ESPDarkModeSettings>> GetDarkModeSettingsAsync()
        {
            // The connection info is looked up on each call rather than held in a field, so info
            // stored after construction is picked up.
            var connection = _localConnectionInfoRepository.GetLocalConnectionInfoForId(_device.DeviceId);

            if (connection == null)
            {
                // No request is sent here; the caller still gets default settings next to the
                // NoConnectionInfo error, so Result is not empty on this path.
                return new Response<ESPDarkModeSettings>(ESPDarkModeSettings.GetDefaultSettings(),
                    AppErrorConstants.NoConnectionInfo);
            }

            try
            {
                ISenseDeviceService senseService = _clientFactory.CreateSenseServiceFor(connection);
                var response = await senseService
                    .GetDarkModeSettingsAsync()
                    .ExecuteBlockingCall()
                    .ConfigureAwait(false);

                // The SDK response is mapped into the app model before being wrapped as a success;
                // an exception thrown while mapping falls into the catch below.
                return new Response<ESPDarkModeSettings>(response.ToESPDarkModeSettings());
            }
            catch (Exception exception)
            {
                _logger.LogError(exception);

                var errorResponse = exception.AsErrorResponse<ESPDarkModeSettings>();
                // The error response's Result is overwritten with defaults, so both failure paths
                // carry the same fallback settings.
                errorResponse.Result = ESPDarkModeSettings.GetDefaultSettings();

                return errorResponse;
            }
        }

        public async Task<Response> UpdateDarkModeSettingsAsync(ESPDarkModeSettings darkModeSettings)
        {
            var connection = _localConnectionInfoRepository.GetLocalConnectionInfoForId(_device.DeviceId);

            if (connection == null)
            {
                // The update has no result to fill, so only the error code is returned.
                return new Response(null, AppErrorConstants.NoConnectionInfo);
            }

            try
            {
                ISenseDeviceService senseService = _clientFactory.CreateSenseServiceFor(connection);
                // Nothing from the device's reply is read, so completing this call without an
                // exception is what counts as success.
                await senseService
                    .SetDarkModeSettingsAsync(darkModeSettings.ToDarkModeSettings())
                    .ExecuteBlockingCall()
                    .ConfigureAwait(false);

                return new Response();
            }
            catch (Exception exception)
            {
                _logger.LogError(exception);

                return exception.AsErrorResponse();
            }
        }
    }
}
