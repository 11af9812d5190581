/*
 * Sends boost and ventilation-profile commands to one ventilation device over its local connection
 * and reads them back, adding these to the dashboard behaviour inherited from DashboardManager.
 * Every public method takes the same path. It looks up the stored local connection for the device
 * id and returns a NoConnectionInfo error if there is none. Otherwise it builds a new
 * IVentilationService from that connection through the injected factory and makes one device call.
 * Exceptions from the factory or the call are logged and returned as an error Response instead of
 * being thrown, so callers only inspect the returned Response.
 */
using Ixdalin.Mobile.Core.Logic.Managers;
using Ixdalin.Mobile.Sdk.Core.Logging;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.IotData.Services;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Requests;
using Ixdalin.Mobile.Sdk.VentilationControl.Responses;
using Ixdalin.Mobile.Sdk.VentilationControl.Services;
using Ixdalin.Mobile.Sense.Logic.Constants;
using Ixdalin.Mobile.Sense.Logic.Devices.Internal;
using Ixdalin.Mobile.Sense.Logic.Devices.Internal.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Extensions;
using Ixdalin.Mobile.Sense.Logic.Models.Ventilation;
using Ixdalin.Mobile.Sense.Logic.Repositories;
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace Ixdalin.Mobile.Sense.Logic.Devices.Shared.Ventilation
{
    internal class VentilationDashboardManager : DashboardManager, IVentilationDashboardManager
    {
        private readonly Sdk.Core.Models.Device _device;
        private readonly ILogger _logger;
        /// <summary>
        /// Called again in every method, so each request uses the connection info stored at that
        /// moment and no service instance is reused between calls.
        /// </summary>
        private readonly Func<SecuredLocalConnectionInfo, IVentilationService> _createVentilationService;

        /// <summary>
        /// All arguments except the service factory go to DashboardManager; the device and logger
        /// are also kept here for the id lookup and error logging.
        /// </summary>
        internal VentilationDashboardManager(Sdk.Core.Models.Device device, ILocalConnectionInfoRepository localConnectionInfoRepository, IDataService dataService, IDeviceService deviceService, IConstellationManager constellationManager, IHttpClientFactory clientFactory, IAiTipsService tipsService, ILogger logger, Func<SecuredLocalConnectionInfo, IVentilationService> createVentilationService)
            : base(device, localConnectionInfoRepository, dataService, deviceService, constellationManager, clientFactory, tipsService, logger)
        {
            _device = device;
            _logger = logger;
            _createVentilationService = createVentilationService;
        }

        /// <summary>
        /// Both arguments reach the device unchecked as Level and Timeout, e.g. (60, 900) asks for
        /// level 60 for 900 seconds.
        /// </summary>
        public async Task<Response> StartBoostAsync(int percentage, int durationInSeconds)
        {
            var connection = LocalConnectionInfoRepository.GetLocalConnectionInfoForId(_device.DeviceId);

            if (connection is null)
            {
                // Returns before any service is created, so a device without stored connection
                // info never receives a request.
                return new Response(null, AppErrorConstants.NoConnectionInfo);
            }

            try
            {
                var ventilationService = _createVentilationService(connection);
                var request = new BoostRequest { Enable = true, Level = percentage, Timeout = durationInSeconds };
                await ventilationService.SetBoostSettingsAsync(request).ConfigureAwait(false);

                return new Response();
            }
            catch (Exception e)
            {
                _logger.LogError(e);
                return e.AsErrorResponse();
            }
        }

        public async Task<Response> StopBoostAsync()
        {
            var connection = LocalConnectionInfoRepository.GetLocalConnectionInfoForId(_device.DeviceId);

            if (connection is null)
            {
                return new Response(null, AppErrorConstants.NoConnectionInfo);
            }

            try
            {
                var ventilationService = _createVentilationService(connection);
                // Only Enable is set, leaving Level and Timeout at whatever BoostRequest
                // initialises them to.
                var request = new BoostRequest { Enable = false };
                await ventilationService.SetBoostSettingsAsync(request).ConfigureAwait(false);

                return new Response();
            }
            catch (Exception e)
            {
                _logger.LogError(e);
                return e.AsErrorResponse();
            }
        }

        public async Task<Response<BoostResponse>> GetBoostSettingsAsync()
        {
            var connection = LocalConnectionInfoRepository.GetLocalConnectionInfoForId(_device.DeviceId);

            if (connection is null)
            {
                return new Response<BoostResponse>(null, AppErrorConstants.NoConnectionInfo);
            }

            try
            {
                var ventilationService = _createVentilationService(connection);
                var response = await ventilationService.GetBoostSettingsAsync().ConfigureAwait(false);

                return response.AsResponse();
            }
            catch (Exception e)
            {
                _logger.LogError(e);
                return e.AsErrorResponse<BoostResponse>();
            }
        }

        public async Task<Response<VentilationProfileEnum>> GetVentilationProfile()
        {
            var connection = LocalConnectionInfoRepository.GetLocalConnectionInfoForId(_device.DeviceId);

            if (connection is null)
            {
                // On a missing connection the response still carries a value, Unknown, next to the
                // error.
                return new Response<VentilationProfileEnum>(VentilationProfileEnum.Unknown, AppErrorConstants.NoConnectionInfo);
            }

            try
            {
                var ventilationService = _createVentilationService(connection);
                var ventilationLevel = await ventilationService.GetProfileNumberAsync().ConfigureAwait(false);

                // The device reports a plain number that is cast straight onto the enum; a number
                // with no matching member still casts without error and comes back as that raw
                // value.
                var ventilationProfile = (VentilationProfileEnum)ventilationLevel;
                return ventilationProfile.AsResponse();
            }
            catch (Exception exception)
            {
                _logger.LogError(exception);
                return exception.AsErrorResponse<VentilationProfileEnum>();
            }
        }

        public async Task<Response> SetVentilationProfile(VentilationProfileEnum profile)
        {
            var connection = LocalConnectionInfoRepository.GetLocalConnectionInfoForId(_device.DeviceId);

            if (connection is null)
            {
                return new Response(null, AppErrorConstants.NoConnectionInfo);
            }

            try
            {
                var ventilationService = _createVentilationService(connection);


                // The enum's underlying integer is what the device receives, matching the cast
                // used when the profile is read.
                await ventilationService.SetProfileAsync((int)profile).ExecuteBlockingCall().ConfigureAwait(false);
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
