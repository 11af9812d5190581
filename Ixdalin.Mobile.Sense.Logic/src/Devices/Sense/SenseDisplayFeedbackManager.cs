/*
 * Reads and updates the LED feedback settings of a Sense device over its local connection. Both
 * methods look up the stored connection info by device id, return a NoConnectionInfo error without
 * sending anything when none exists, and otherwise build a Sense service client for one request.
 * The read returns the SDK response unchanged. The update copies the same SDK response type into a
 * request object. Exceptions are logged and turned into error responses.
 */
using Ixdalin.Mobile.Core.Logic.Managers;
using System;
using System.Net.Http;
using System.Threading.Tasks;

using Ixdalin.Mobile.Sdk.Core.Logging;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Requests;
using Ixdalin.Mobile.Sdk.VentilationControl.Responses;
using Ixdalin.Mobile.Sdk.VentilationControl.Services;

using Ixdalin.Mobile.Sense.Logic.Constants;
using Ixdalin.Mobile.Sense.Logic.Extensions;
using Ixdalin.Mobile.Sense.Logic.Devices.Sense.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Repositories;

namespace Ixdalin.Mobile.Sense.Logic.Devices.Sense
{
    internal class SenseDisplayFeedbackManager : ISenseDisplayFeedbackManager
    {
        private readonly ILocalConnectionInfoRepository _localConnectionInfoRepository;
        private readonly IHttpClientFactory _clientFactory;
        private readonly ILogger _logger;
        /// <summary>
        /// Only DeviceId is read from the device, as the key for the connection lookup.
        /// </summary>
        private readonly Sdk.Core.Models.Device _device;

        internal SenseDisplayFeedbackManager(Sdk.Core.Models.Device device,
            ILocalConnectionInfoRepository localConnectionInfoRepository,
            IHttpClientFactory clientFactory,
            ILogger logger)
        {
            _device = device;
            _localConnectionInfoRepository = localConnectionInfoRepository;
            _clientFactory = clientFactory;
            _logger = logger;
        }

        public async Task<Response<LedFeedbackSettingsResponse>> GetLedFeedbackSettingsAsync()
        {
            var connection = _localConnectionInfoRepository.GetLocalConnectionInfoForId(_device.DeviceId);
            if (connection == null)
            {
                // The result is null on this path; no default settings are substituted.
                return new Response<LedFeedbackSettingsResponse>(null, AppErrorConstants.NoConnectionInfo);
            }

            try
            {
                ISenseDeviceService senseService = _clientFactory.CreateSenseServiceFor(connection);
                var response = await senseService
                    .GetLedFeedbackSettingsAsync()
                    .ExecuteBlockingCall()
                    .ConfigureAwait(false);

                // The SDK response is passed through as the success result without mapping into an
                // app model.
                return response.AsResponse();
            }
            catch (Exception e)
            {
                _logger.LogError(e);
                // The error is typed to match the method's result; nothing sets a fallback Result
                // here.
                return e.AsErrorResponse<LedFeedbackSettingsResponse>();
            }
        }

        public async Task<Response> UpdateLedFeedbackSettingsAsync(LedFeedbackSettingsResponse ledFeedbackSettingsResponse)
        {
            var connection = _localConnectionInfoRepository.GetLocalConnectionInfoForId(_device.DeviceId);

            if (connection == null)
            {
                // Nothing is sent when no connection info is stored for this device.
                return new Response<LedFeedbackSettingsResponse>(null, AppErrorConstants.NoConnectionInfo);
            }

            try
            {
                ISenseDeviceService senseService = _clientFactory.CreateSenseServiceFor(connection);

                // Only DisplayTime, LedIcons and LedRing are copied into the request; a null
                // argument throws here and ends in the catch below.
                var ledFeedbackSettingsRequest = new LedFeedbackSettingsRequest
                {
                    DisplayTime = ledFeedbackSettingsResponse.DisplayTime,
                    LedIcons = ledFeedbackSettingsResponse.LedIcons,
                    LedRing = ledFeedbackSettingsResponse.LedRing
                };

                await senseService
                    .SetLedFeedbackSettingsAsync(ledFeedbackSettingsRequest)
                    .ExecuteBlockingCall()
                    .ConfigureAwait(false);

                // The device's reply is not read; reaching this line means the set call completed
                // without throwing.
                return new Response();
            }
            catch (Exception e)
            {
                _logger.LogError(e);
                return e.AsErrorResponse();
            }
        }
    }
}
