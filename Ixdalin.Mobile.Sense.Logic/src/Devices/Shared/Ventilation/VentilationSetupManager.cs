/*
 * Reads and writes one ventilation device's setup values over its local connection: silent-mode
 * settings, the minimum flow rate percentage and the CO2 maximum. Every method looks up the
 * device's stored connection and returns a NoConnectionInfo error if none exists. Otherwise it
 * creates a new IVentilationService through the injected factory and makes the device call,
 * logging any exception and returning it as an error Response. Two reads correct device values:
 * the silent Reduction is raised to at least 5 in the returned object only. A minimum flow rate
 * below 10, or an infinite one, is replaced by 10 and written back through
 * SetMinimumVentilationLevelPercentageAsync.
 */
using Ixdalin.Mobile.Core.Logic.Managers;
using Ixdalin.Mobile.Sdk.Core.Logging;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Services;
using Ixdalin.Mobile.Sense.Logic.Constants;
using Ixdalin.Mobile.Sense.Logic.Managers.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Repositories;
using Ixdalin.Mobile.Sense.Logic.Extensions;
using System;
using System.Threading.Tasks;

namespace Ixdalin.Mobile.Sense.Logic.Devices.Shared.Ventilation
{
    internal class VentilationSetupManager : IVentilationSetupManager
    {
        /// <summary>
        /// Floor for the minimum flow rate percentage; lower or infinite readings are replaced with
        /// it and written back to the device.
        /// </summary>
        private const double MinimumVentilationPercentage = 10;
        /// <summary>
        /// Floor applied to Reduction only when silent settings are read; nothing in this class
        /// writes it to the device on its own.
        /// </summary>
        private const double MinimumReductionPercentage = 5;

        private readonly ILocalConnectionInfoRepository _localConnectionInfoRepository;
        private readonly Func<SecuredLocalConnectionInfo, IVentilationService> _createVentilationService;
        /// <summary>
        /// Used to look up the connection on every call, so one instance always talks to the same
        /// device.
        /// </summary>
        private readonly Guid _deviceId;
        private readonly ILogger _logger;

        internal VentilationSetupManager(Guid deviceId, ILocalConnectionInfoRepository localConnectionInfoRepository, ILogger logger, Func<SecuredLocalConnectionInfo, IVentilationService> createVentilationService)
        {
            _deviceId = deviceId;
            _localConnectionInfoRepository = localConnectionInfoRepository;
            _logger = logger;
            _createVentilationService = createVentilationService;
        }

        public async Task<Response<SilentSettings?>> GetSilentSettingsAsync()
        {
            var connection = _localConnectionInfoRepository.GetLocalConnectionInfoForId(_deviceId);

            if (connection is null)
            {
                return new Response<SilentSettings?>(null, AppErrorConstants.NoConnectionInfo);
            }

            try
            {
                var ventilationService = _createVentilationService(connection);
                var results = await ventilationService.GetSilentSettingsAsync().ExecuteBlockingCall().ConfigureAwait(false);
                // Example: a device Reduction of 2 is returned as 5, while 12 is returned
                // unchanged; the device keeps its own value until settings are sent back through
                // UpdateSilentSettingsAsync.
                results.Reduction = Math.Max(MinimumReductionPercentage, results.Reduction);

                return results.AsResponse<SilentSettings?>();
            }
            catch (Exception e)
            {
                _logger.LogError(e);
                return e.AsErrorResponse<SilentSettings?>();
            }
        }

        /// <summary>
        /// The settings are passed to the device exactly as given, without the Reduction floor;
        /// passing back the object from GetSilentSettingsAsync therefore sends the raised
        /// Reduction.
        /// </summary>
        public async Task<Response> UpdateSilentSettingsAsync(SilentSettings? silentSettings)
        {
            var connection = _localConnectionInfoRepository.GetLocalConnectionInfoForId(_deviceId);

            if (connection is null)
            {
                return new Response(null, AppErrorConstants.NoConnectionInfo);
            }

            try
            {
                var ventilationService = _createVentilationService(connection);
                await ventilationService.SetSilentSettingsAsync(silentSettings).ExecuteBlockingCall().ConfigureAwait(false);

                return new Response();
            }
            catch (Exception e)
            {
                _logger.LogError(e);
                return e.AsErrorResponse();
            }
        }

        public async Task<Response<double>> GetMinimumVentilationLevelPercentageAsync()
        {
            var connection = _localConnectionInfoRepository.GetLocalConnectionInfoForId(_deviceId);

            if (connection is null)
            {
                // The response carries 0 as its value next to the error when no connection is
                // stored.
                return new Response<double>(0, AppErrorConstants.NoConnectionInfo);
            }

            try
            {
                var ventilationService = _createVentilationService(connection);
                var values = await ventilationService.GetMinimumFlowRatePercentageAsync().ExecuteBlockingCall().ConfigureAwait(false);
                // Example: a reading of 4 or positive infinity becomes 10, is written to the
                // device and returned as 10; a reading of 25 is returned unchanged with no write.
                if (double.IsInfinity(values) || values < MinimumVentilationPercentage)
                {
                    values = MinimumVentilationPercentage;
                    // The write's Response is not checked, so 10 is returned even if storing it
                    // failed; an exception there is already caught and logged inside that method.
                    await SetMinimumVentilationLevelPercentageAsync(values);
                }

                return values.AsResponse();
            }
            catch (Exception e)
            {
                _logger.LogError(e);
                return e.AsErrorResponse<double>();
            }
        }

        public async Task<Response> SetMinimumVentilationLevelPercentageAsync(double value)
        {
            var connection = _localConnectionInfoRepository.GetLocalConnectionInfoForId(_deviceId);

            if (connection is null)
            {
                return new Response(null, AppErrorConstants.NoConnectionInfo);
            }

            try
            {
                var ventilationService = _createVentilationService(connection);
                // Sent unchecked; the floor of 10 is applied only when the value is read back.
                await ventilationService.SetMinimumFlowRatePercentageAsync(value).ExecuteBlockingCall().ConfigureAwait(false);

                return new Response();
            }
            catch (Exception e)
            {
                _logger.LogError(e);
                return e.AsErrorResponse();
            }
        }

        /// <summary>
        /// Takes an int while GetCo2MaxValueAsync returns a double, so a value read back must be
        /// converted before it can be written again.
        /// </summary>
        public async Task<Response> SetCo2MaxValueAsync(int value)
        {
            var connection = _localConnectionInfoRepository.GetLocalConnectionInfoForId(_deviceId);

            if (connection is null)
            {
                return new Response(null, AppErrorConstants.NoConnectionInfo);
            }

            try
            {
                var ventilationService = _createVentilationService(connection);
                await ventilationService.SetCo2MaxValueAsync(value).ConfigureAwait(false);

                return new Response();
            }
            catch (Exception e)
            {
                _logger.LogError(e);
                return e.AsErrorResponse();
            }
        }

        public async Task<Response<double>> GetCo2MaxValueAsync()
        {
            var connection = _localConnectionInfoRepository.GetLocalConnectionInfoForId(_deviceId);

            if (connection is null)
            {
                // As with the minimum flow rate, 0 is the value paired with the missing-connection
                // error.
                return new Response<double>(0, AppErrorConstants.NoConnectionInfo);
            }

            try
            {
                var ventilationService = _createVentilationService(connection);
                // The device returns its whole set of CO2 values, of which only Maximum is passed
                // on.
                var values = await ventilationService.GetCo2ValuesAsync().ConfigureAwait(false);

                return values.Maximum.AsResponse();
            }
            catch (Exception e)
            {
                _logger.LogError(e);
                return e.AsErrorResponse<double>();
            }
        }
    }
}
