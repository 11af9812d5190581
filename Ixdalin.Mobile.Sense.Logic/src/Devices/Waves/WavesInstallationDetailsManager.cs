/*
 * Adds Waves-specific installation calls to the shared installation details manager: setting the
 * nominal flow rate and reading the room type and the installation details over the local
 * connection. It also passes global icon updates on to the constellation manager. Each local call
 * first looks up the device's connection and returns a NoConnectionInfo error when there is none.
 * Otherwise it creates a Waves service for that connection, awaits the call, and turns any
 * exception into a logged error response. The device id, repository, client factory, units manager
 * and constellation manager all come from the base class.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Ixdalin.Mobile.Core.Logic.Managers;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.IotData.Services;
using Ixdalin.Mobile.Sdk.VentilationControl.Enums;
using Ixdalin.Mobile.Sdk.VentilationControl.Extensions;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Services;
using Ixdalin.Mobile.Sense.Logic.Constants;
using Ixdalin.Mobile.Sense.Logic.Devices.Internal;
using Ixdalin.Mobile.Sense.Logic.Devices.Internal.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Devices.Waves.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Extensions;
using Ixdalin.Mobile.Sense.Logic.Managers;
using Ixdalin.Mobile.Sense.Logic.Managers.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Models.Units.Flowrate;
using Ixdalin.Mobile.Sense.Logic.Repositories;
using Ixdalin.Mobile.Sdk.Core.Logging;

namespace Ixdalin.Mobile.Sense.Logic.Devices.Waves
{
    internal class WavesInstallationDetailsManager : InstallationDetailsManager, IWavesInstallationDetailsManager
    {
        /// <summary>
        /// A separate copy of the logger that the constructor also hands to the base class.
        /// </summary>
        private readonly ILogger _logger;

        internal WavesInstallationDetailsManager(Guid deviceId,
            IDeviceService deviceService,
            ILocalConnectionInfoRepository localConnectionInfoRepository,
            IUnitsManager unitsManager,
            IConstellationManager constellationManager,
            IConnectivityManager connectivityManager,
            IHttpClientFactory clientFactory,
            ILogger logger) : 
            base(deviceId, deviceService, localConnectionInfoRepository, unitsManager, constellationManager, connectivityManager, clientFactory, logger)
        {
            _logger = logger;
        }

        public async Task<Response> SetNominalFlowRate(double flowrate)
        {
            // Looked up outside the try, so an exception from the repository reaches the caller
            // instead of becoming an error response.
            var connection = LocalConnectionInfoRepository.GetLocalConnectionInfoForId(DeviceId);
            if (connection == null)
            {
                return new Response(null, AppErrorConstants.NoConnectionInfo);
            }

            try
            {
                var wavesService = ClientFactory.CreateWavesServiceFor(connection);
                // The argument is in the user's preferred flow unit. UnitsManager converts it to a
                // CubicMeterPerHour value, and the explicit double cast passes the plain number to
                // the device.
                CubicMeterPerHour requestedFlowRate = UnitsManager.GetCm3FromPreferredUnitFlowrate(flowrate);
                await wavesService.SetNominalFlowRateAsync((double)requestedFlowRate).ExecuteBlockingCall().ConfigureAwait(false);

                // Success carries no payload; nothing the device answers is returned.
                return new Response();
            }
            catch (Exception e)
            {
                _logger.LogError(e);
                return e.AsErrorResponse();
            }
        }

        public Task<Response> UpdateGlobalConstellationIconAsync(string icon)
        {
            // Makes no connection check, unlike the other methods here; this call goes through the
            // constellation manager, not through the local connection lookup.
            return ConstellationManager.UpdateGlobalConstellationIconAsync(icon);
        }

        public async Task<Response<WavesRoomTypesEnum>> GetRoomType()
        {
            SecuredLocalConnectionInfo connection = LocalConnectionInfoRepository.GetLocalConnectionInfoForId(DeviceId);
            if (connection == null)
            {
                // NONE fills the payload because an enum result cannot be null; callers must check
                // the error, not just the value.
                return new Response<WavesRoomTypesEnum>(WavesRoomTypesEnum.NONE, AppErrorConstants.NoConnectionInfo);
            }

            try
            {
                var wavesService = ClientFactory.CreateWavesServiceFor(connection);
                // Awaited directly, while GetInstallationDetailsAsync wraps its call with
                // ExecuteBlockingCall.
                var response = await wavesService.GetRoomTypeAsync().ConfigureAwait(false);

                return response.AsResponse();
            }
            catch (Exception exception)
            {
                _logger.LogError(exception);
                return exception.AsErrorResponse<WavesRoomTypesEnum>();
            }
        }

        public async Task<Response<WavesInstallationDetails>> GetInstallationDetailsAsync()
        {
            SecuredLocalConnectionInfo connection = LocalConnectionInfoRepository.GetLocalConnectionInfoForId(DeviceId);
            if (connection == null)
            {
                return new Response<WavesInstallationDetails>(null, AppErrorConstants.NoConnectionInfo);
            }

            try
            {
                var wavesService = ClientFactory.CreateWavesServiceFor(connection);
                // A new Waves service is created for each call, and the details are returned
                // without any unit conversion.
                var response = await wavesService.GetWavesInstallationDetailsAsync().ExecuteBlockingCall().ConfigureAwait(false);

                return response.AsResponse();
            }
            catch (Exception exception)
            {
                _logger.LogError(exception);
                return exception.AsErrorResponse<WavesInstallationDetails>();
            }
        }
    }
}
