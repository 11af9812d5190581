/*
 * Adds Waves-only settings to the shared ventilation setup manager: reading whether a CO2 sensor
 * is connected, and reading and writing the breeze settings. The base class receives the same id,
 * repository, logger and service delegate. This class keeps its own copies of them, plus the
 * client factory, because its methods build the Waves service directly from the factory instead of
 * through the delegate. Each method looks up the local connection first and returns a
 * NoConnectionInfo error when there is none. Exceptions are logged and returned as error
 * responses.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Ixdalin.Mobile.Core.Logic.Managers;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Services;
using Ixdalin.Mobile.Sense.Logic.Devices.Shared.Ventilation;
using Ixdalin.Mobile.Sense.Logic.Extensions;
using Ixdalin.Mobile.Sense.Logic.Managers;
using Ixdalin.Mobile.Sense.Logic.Managers.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Repositories;
using Ixdalin.Mobile.Sdk.Core.Logging;

namespace Ixdalin.Mobile.Sense.Logic.Devices.Waves
{
    internal class WavesVentilationSetupManager : VentilationSetupManager, ICo2VentilationSetupManager, IVentilationSetupManager
    {
        /// <summary>
        /// These duplicate what the base constructor receives, so the methods below can reach them
        /// directly.
        /// </summary>
        private readonly ILocalConnectionInfoRepository _localConnectionInfoRepository;
        private readonly IHttpClientFactory _clientFactory;
        private readonly Guid _deviceId;
        private readonly ILogger _logger;

        internal WavesVentilationSetupManager(Guid deviceId,
            ILocalConnectionInfoRepository localConnectionInfoRepository,
            IHttpClientFactory clientFactory,
            ILogger logger,
            Func<SecuredLocalConnectionInfo, IVentilationService> createVentilationService) : base(deviceId, localConnectionInfoRepository, logger, createVentilationService)
        {
            _deviceId = deviceId;
            _localConnectionInfoRepository = localConnectionInfoRepository;
            _clientFactory = clientFactory;
            _logger = logger;
        }

        public async Task<Response<bool>> GetCo2SensorConnectedAsync()
        {
            // Looked up outside the try, so a repository exception reaches the caller instead of
            // becoming an error response.
            SecuredLocalConnectionInfo connection = _localConnectionInfoRepository.GetLocalConnectionInfoForId(_deviceId);
            if (connection == null)
            {
                // Returns false together with the error; false on its own also means "no sensor",
                // so callers must check the error first.
                return new Response<bool>(false, Constants.AppErrorConstants.NoConnectionInfo);
            }

            try
            {
                // A new Waves service is built for this connection on every call.
                var wavesService = _clientFactory.CreateWavesServiceFor(connection);
                var isConnected = await wavesService.IsCo2SensorConnectedAsync().ConfigureAwait(false);

                return isConnected.AsResponse();
            }
            catch (Exception e)
            {
                _logger.LogError(e);
                return e.AsErrorResponse<bool>();
            }
        }

        public async Task<Response<BreezeSettings>> GetBreezeSettingsAsync()
        {
            SecuredLocalConnectionInfo connection = _localConnectionInfoRepository.GetLocalConnectionInfoForId(_deviceId);
            if (connection == null)
            {
                // A null payload marks "no settings read"; the error tells callers why.
                return new Response<BreezeSettings>(null, Constants.AppErrorConstants.NoConnectionInfo);
            }

            try
            {
                var wavesService = _clientFactory.CreateWavesServiceFor(connection);
                var breezeSettings = await wavesService.GetBreezeSettingsAsync().ConfigureAwait(false);

                return breezeSettings.AsResponse();
            }
            catch (Exception e)
            {
                _logger.LogError(e);
                return e.AsErrorResponse<BreezeSettings>();
            }
        }

        public async Task<Response> SetBreezeSettingsAsync(BreezeSettings settings)
        {
            SecuredLocalConnectionInfo connection = _localConnectionInfoRepository.GetLocalConnectionInfoForId(_deviceId);
            if (connection == null)
            {
                // The declared return type is Response, so this Response<BreezeSettings> with a
                // null payload reaches callers through the base type, carrying only the error.
                return new Response<BreezeSettings>(null, Constants.AppErrorConstants.NoConnectionInfo);
            }

            try
            {
                var wavesService = _clientFactory.CreateWavesServiceFor(connection);
                // The settings are passed to the device unchanged; no validation happens here.
                await wavesService.SetBreezeSettingsAsync(settings).ConfigureAwait(false);

                // An empty Response means the device accepted the call; nothing it answers is
                // returned.
                return new Response();
            }
            catch (Exception e)
            {
                _logger.LogError(e);
                return e.AsErrorResponse<BreezeSettings>();
            }
        }
    }
}
