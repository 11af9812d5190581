/*
 * Manages one ventilation device: it reads and clears device errors, sets room type and nominal
 * flow rate, and updates naming, address, country and time zone settings. Each device call first
 * looks up local connection info by the device id. If there is none, the call returns a
 * NoConnectionInfo error without touching the device; otherwise it builds a waves service for that
 * connection and turns any exception into a logged error response. Several setters also write into
 * the active WavesReport, which StartConfiguringDevice creates, before or after calling the device
 * or the constellation manager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Prism.Events;
using Ixdalin.Mobile.Core.Logic.Managers;
using Ixdalin.Mobile.Sdk.Core.Logging;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.IotData.Requests;
using Ixdalin.Mobile.Sdk.IotData.Services;
using Ixdalin.Mobile.Sdk.VentilationControl.Enums;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Responses;
using Ixdalin.Mobile.Sdk.VentilationControl.Services;
using Ixdalin.Mobile.Sense.Constants;
using Ixdalin.Mobile.Sense.Logic.Constants;
using Ixdalin.Mobile.Sense.Logic.Devices.Internal.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Devices.Waves.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Events;
using Ixdalin.Mobile.Sense.Logic.Extensions;
using Ixdalin.Mobile.Sense.Logic.Managers;
using Ixdalin.Mobile.Sense.Logic.Managers.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Mappers;
using Ixdalin.Mobile.Sense.Logic.Models.Configuration;
using Ixdalin.Mobile.Sense.Logic.Models.Report;
using Ixdalin.Mobile.Sense.Logic.Models.Report.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Models.Units.Flowrate;
using Ixdalin.Mobile.Sense.Logic.Repositories;
using Device = Ixdalin.Mobile.Sdk.Core.Models.Device;

namespace Ixdalin.Mobile.Sense.Logic.Devices.Waves
{
    /// <summary>
    /// One instance serves a single device, whose identity and firmware data are fixed at
    /// construction.
    /// </summary>
    internal class WavesConfigurationManager : IWavesConfigurationManager, IConfigurationManager
    {
        /// <summary>
        /// Supplies the id for every connection lookup and for device detail updates, the firmware
        /// version for error filtering, and the identity fields copied into a new report.
        /// </summary>
        private readonly Device _device;
        private readonly ILocalConnectionInfoRepository _localConnectionInfoRepository;
        private readonly IHttpClientFactory _clientFactory;
        private readonly IEventAggregator _eventAggregator;
        private readonly IUnitsManager _unitsManager;
        private readonly IConstellationManager _constellationManager;
        private readonly IReportManager _reportManager;
        private readonly ISettingsManager _settingsManager;
        private readonly IUserManager _userManager;
        private readonly ILogger _logger;
        private readonly IDeviceService _deviceService;

        internal WavesConfigurationManager(
            Device device,
            ILocalConnectionInfoRepository localConnectionInfoRepository,
            IEventAggregator eventAggregator,
            IUnitsManager unitsManager,
            IConstellationManager constellationManager,
            IReportManager reportManager,
            ISettingsManager settingsManager,
            IUserManager userManager,
            IHttpClientFactory clientFactory,
            ILogger logger,
            IDeviceService deviceService)
        {
            _device = device;
            _localConnectionInfoRepository = localConnectionInfoRepository;
            _clientFactory = clientFactory;
            _eventAggregator = eventAggregator;
            _unitsManager = unitsManager;
            _reportManager = reportManager;
            _settingsManager = settingsManager;
            _constellationManager = constellationManager;
            _userManager = userManager;
            _logger = logger;
            _deviceService = deviceService;
        }

        /// <summary>
        /// Upper bound, inclusive, of the firmware versions whose codes in ErrorsToIgnore are
        /// dropped by the background error check.
        /// </summary>
        private Version WavesFirmwareVersionForIgnoringErrors => new Version("1.1.7");

        /// <summary>
        /// Every read builds a new list, so callers cannot change the shared set of ignored codes.
        /// </summary>
        private List<int> ErrorsToIgnore => new List<int> { 400, 600 };

        /// <summary>
        /// Unlike the background loop, this check keeps every critical error whatever the firmware
        /// version, so codes 400 and 600 can still appear here.
        /// </summary>
        public async Task<Response<List<Error>>> CheckForCriticalDeviceErrorsAsync()
        {
            var connection = _localConnectionInfoRepository.GetLocalConnectionInfoForId(_device.DeviceId);
            if (connection == null)
            {
                return new Response<List<Error>>(null, AppErrorConstants.NoConnectionInfo);
            }

            try
            {
                var wavesService = _clientFactory.CreateWavesServiceFor(connection);
                var response = await wavesService.GetErrorListAsync().ExecuteBlockingCall().ConfigureAwait(false);
                // Only errors of Critical severity are kept; an empty list is still a successful
                // response.
                return response.Where(e => e.Severity == FailureSeverityEnum.Critical).ToList().AsResponse();
            }
            catch (Exception ex)
            {
                _logger.LogError(ex);
                return ex.AsErrorResponse<List<Error>>();
            }
        }

        public async Task<Response> ClearDeviceErrorsAsync()
        {
            var connection = _localConnectionInfoRepository.GetLocalConnectionInfoForId(_device.DeviceId);
            if (connection == null)
            {
                return new Response(null, AppErrorConstants.NoConnectionInfo);
            }

            try
            {
                var wavesService = _clientFactory.CreateWavesServiceFor(connection);
                var response = await wavesService.ClearErrorListAsync().ExecuteBlockingCall().ConfigureAwait(false);
                return response.AsResponse();
            }
            catch (Exception ex)
            {
                _logger.LogError(ex);
                return ex.AsErrorResponse();
            }
        }

        /// <summary>
        /// Sends the room type first and the nominal rate second. If the first call throws, the
        /// rate is not sent. If the second throws, the room type has already changed on the device.
        /// Unlike SetRoomTypeAsync, this method does not write the room type into the report.
        /// </summary>
        public async Task<Response> ConfigureFlowrateAsync(WavesRoomTypesEnum roomType, double nominal)
        {
            var connection = _localConnectionInfoRepository.GetLocalConnectionInfoForId(_device.DeviceId);
            if (connection == null)
            {
                return new Response(null, AppErrorConstants.NoConnectionInfo);
            }

            try
            {
                var wavesService = _clientFactory.CreateWavesServiceFor(connection);

                // The caller's nominal value is in the user's preferred flow rate unit, so it is
                // converted before it goes to the device.
                var requestedFlowrate = _unitsManager.GetCm3FromPreferredUnitFlowrate(nominal);

                await wavesService.SetRoomTypeAsync(roomType).ExecuteBlockingCall().ConfigureAwait(false);
                await wavesService.SetNominalFlowRateAsync((double)requestedFlowrate).ExecuteBlockingCall().ConfigureAwait(false);

                return new Response();
            }
            catch (Exception exception)
            {
                _logger.LogError(exception);
                return exception.AsErrorResponse();
            }
        }

        /// <summary>
        /// Returns the device's default nominal rate for each room type, converted to the user's
        /// preferred unit and rounded to whole numbers.
        /// </summary>
        public async Task<Response<Dictionary<RoomType, int>>> GetAllDefaultFlowRates()
        {
            var connection = _localConnectionInfoRepository.GetLocalConnectionInfoForId(_device.DeviceId);
            if (connection == null)
            {
                return new Response<Dictionary<RoomType, int>>(null, AppErrorConstants.NoConnectionInfo);
            }

            try
            {
                var wavesService = _clientFactory.CreateWavesServiceFor(connection);
                var flowRates = await wavesService.GetDefaultNominalResponseAsync().ExecuteBlockingCall()
                    .ConfigureAwait(false);
                // The preferred unit is read once and applied to every entry.
                var flowrateType = _unitsManager.GetPreferredUnitTypeFlowrate();

                var preferredFlowRates = new Dictionary<RoomType, int>();
                // The null-forgiving operator assumes the device call returned a collection; a
                // null here throws, and the catch below turns that into an error response.
                foreach (var defaultNominalResponseItem in flowRates!)
                {
                    // Each device value is treated as cubic metres per hour, cast to the preferred
                    // unit and rounded by Convert.ToInt32. Assigning through the indexer means a
                    // repeated room type keeps the last value.
                    preferredFlowRates[defaultNominalResponseItem.Key] =
                        Convert.ToInt32(flowrateType.Cast((CubicMeterPerHour)(double)defaultNominalResponseItem.Value));
                }

                return preferredFlowRates.AsResponse();
            }
            catch (Exception exception)
            {
                _logger.LogError(exception);
                return exception.AsErrorResponse<Dictionary<RoomType, int>>();
            }
        }

        /// <summary>
        /// Replaces the active report with a new NotSynced Waves report seeded from the device's
        /// identity. Call this before the report-updating methods below, which change the report
        /// only if the active one is a WavesReport.
        /// </summary>
        public void StartConfiguringDevice()
        {
            _reportManager.UpdateActiveReport(new WavesReport()
            {
                Status = ReportStatusEnum.NotSynced,
                Report = new ReportWavesCalibrationRequest
                {
                    ProductFamily = DeviceType.Waves.GetDescription(),
                    FirmwareVersion = _device.FirmwareVersion,
                    MacAddress = _device.MacAddress,
                    SerialNumber = _device.SerialNumber,
                    WarrantyNumber = _device.WarrantyNumber
                }
            });
        }

        /// <summary>
        /// Starts a fire-and-forget loop that polls the device about every three seconds until the
        /// token is cancelled. Each poll with critical errors publishes DeviceErrorPresent, so
        /// subscribers may get the event on every poll while the errors persist.
        /// </summary>
        public void StartListeningForCriticalDeviceErrors(CancellationToken cancellationToken)
        {
            const int checkTimeout3S = 3000;

            // The delegate returns the inner loop task, and LongRunning asks the scheduler for a
            // dedicated thread to start it. The method does not keep or return the resulting task.
            var loopErrors = Task.Factory.StartNew(Task () =>
            {
                async Task RunLoop()
                {
                    // Cancellation is checked only between polls. A poll or delay already in
                    // progress runs to its end.
                    while (!cancellationToken.IsCancellationRequested)
                    {
                        // Connection info is looked up again on each pass, so the loop picks up a
                        // connection that appears or changes later. Without one, it just waits and
                        // retries.
                        var connection =_localConnectionInfoRepository.GetLocalConnectionInfoForId(_device.DeviceId);
                        if (connection != null)
                        {
                            try
                            {
                                var wavesService = _clientFactory.CreateWavesServiceFor(connection);
                                var response = await wavesService.GetErrorListAsync().ExecuteBlockingCall()
                                    .ConfigureAwait(false);
                                var filteredErrorList = response.Where(e => e.Severity == FailureSeverityEnum.Critical)
                                    .ToList();

                                // A firmware string that Version cannot parse throws here. The
                                // catch logs it, and that poll publishes nothing.
                                var firmwareVersion = new Version(_device.FirmwareVersion);
                                // For example, "1.1.7" and "1.1.6" drop codes 400 and 600, and so
                                // does "1.1", since its missing build part sorts lower. "1.2.0"
                                // keeps them.
                                if (firmwareVersion <= WavesFirmwareVersionForIgnoringErrors)
                                {
                                    filteredErrorList.RemoveAll(x => ErrorsToIgnore.Contains(x.Code));
                                }

                                // After filtering, only a non-empty list raises the event.
                                if (filteredErrorList.Any())
                                {
                                    _eventAggregator.GetEvent<DeviceErrorPresent>().Publish();
                                }
                            }
                            catch (Exception exc)
                            {
                                _logger.LogError(exc);
                            }
                        }

                        // The delay does not take the token, so cancellation is seen only after
                        // the three seconds have passed.
                        await Task.Delay(checkTimeout3S);
                    }
                }

                return RunLoop();
            }, TaskCreationOptions.LongRunning);
        }

        /// <summary>
        /// Fills in the customer on the active Waves report. If the active report is of another
        /// type, nothing happens.
        /// </summary>
        public void UpdateClientDetails(string clientName)
        {
            var report = _reportManager.GetActiveReport();
            if (report is WavesReport wavesReport)
            {
                var roleStr = _settingsManager.GetSettingValue(PreferenceConstants.SelectedRole, string.Empty);
                // A missing or unparsable role setting leaves role at the enum's default value;
                // the return value of TryParse is not checked.
                Enum.TryParse(roleStr, out RoleTypeEnum role);

                // Installers record the name they typed in. Any other role records the signed-in
                // user's name and id, and the clientName argument is ignored.
                if (role == RoleTypeEnum.Installer)
                {
                    wavesReport.Report.CustomerName = clientName;
                }
                else
                {
                    // With no current user, the customer fields stay as they were, but the report
                    // is still written back below.
                    var currentUser = _userManager.GetCurrentUser();
                    if (currentUser != null)
                    {
                        wavesReport.Report.CustomerName = currentUser.FullName;
                        wavesReport.Report.CustomerId = currentUser.Id.ToString();
                    }
                }
                _reportManager.UpdateActiveReport(wavesReport);
            }
        }

        /// <summary>
        /// The address goes into the active Waves report, if there is one, before the constellation
        /// update is sent. That update's result does not affect the report.
        /// </summary>
        public Task<Response> UpdateGlobalConstellationAddressAsync(Address address)
        {
            var report = _reportManager.GetActiveReport();
            if (report is WavesReport wavesReport)
            {
                wavesReport.Report.InstallationAddress = address;
                _reportManager.UpdateActiveReport(wavesReport);
            }
            return _constellationManager.UpdateGlobalConstellationAddressAsync(address);
        }

        /// <summary>
        /// This and the next three methods pass straight to the constellation manager and do not
        /// touch the report.
        /// </summary>
        public Task<Response> UpdateGlobalConstellationDeviceNameAsync(string name)
        {
            return _constellationManager.UpdateGlobalConstellationDeviceNameAsync(name);
        }

        public Task<Response<Sdk.VentilationControl.Responses.AddressResponse>>
            GetGlobalConstellationAddressAsync()
        {
            return _constellationManager.GetGlobalConstellationAddressAsync();
        }

        public Task<Response> UpdateGlobalConstellationIconAsync(string icon)
        {
            return _constellationManager.UpdateGlobalConstellationIconAsync(icon);
        }

        public Task<Response<string>> GetGlobalConstellationLegislationCountryCodeAsync()
        {
            return _constellationManager.GetGlobalConstellationLegislationCountryCodeAsync();
        }

        /// <summary>
        /// Like the address update, the country code is stored in the active Waves report whatever
        /// the constellation call returns.
        /// </summary>
        public Task<Response> UpdateGlobalConstellationLegislationCountryAsync(
            string legislationCountryCode)
        {
            var report = _reportManager.GetActiveReport();
            if (report is WavesReport wavesReport)
            {
                wavesReport.Report.CountryCode = legislationCountryCode;
                _reportManager.UpdateActiveReport(wavesReport);
            }
            return _constellationManager.UpdateGlobalConstellationLegislationCountryAsync(legislationCountryCode);
        }

        /// <summary>
        /// Reads the full device details and writes them back with only the name changed, so the
        /// other fields keep the values just read. This path uses the device service, not the local
        /// connection.
        /// </summary>
        public async Task<Response> UpdateDeviceNameAsync(string deviceName)
        {
            try
            {
                var deviceDetails = await _deviceService.GetDeviceDetailsAsync(_device.DeviceId).ConfigureAwait(false);
                deviceDetails.Name = deviceName;
                await _deviceService.UpdateDeviceDetailsAsync(_device.DeviceId, deviceDetails).ConfigureAwait(false);
                return new Response();
            }
            catch (Exception e)
            {
                _logger.LogError(e);
                return e.AsErrorResponse();
            }
        }

        public Task<Response> UpdateGlobalTimeZoneAsync(string posixTimeZoneString)
        {
            return _constellationManager.UpdateGlobalTimeZoneAsync(posixTimeZoneString);
        }

        /// <summary>
        /// Gets the current room type from the device over the local connection.
        /// </summary>
        public async Task<Response<WavesRoomTypesEnum>> GetRoomTypeAsync()
        {
            var connection =_localConnectionInfoRepository.GetLocalConnectionInfoForId(_device.DeviceId);
            if (connection == null)
            {
                // Without connection info, the response still carries Kitchen as its value next to
                // the error, so callers should check the error before using the value.
                return new Response<WavesRoomTypesEnum>(WavesRoomTypesEnum.Kitchen,
                    AppErrorConstants.NoConnectionInfo);
            }

            try
            {
                var wavesService = _clientFactory.CreateWavesServiceFor(connection);
                var response = await wavesService.GetRoomTypeAsync().ExecuteBlockingCall()
                    .ConfigureAwait(false);
                return response.AsResponse();
            }
            catch (Exception exception)
            {
                _logger.LogError(exception);
                return exception.AsErrorResponse<WavesRoomTypesEnum>();
            }
        }

        /// <summary>
        /// The report is updated only after the device accepts the new room type. If the device
        /// call throws, the report keeps its previous room type.
        /// </summary>
        public async Task<Response> SetRoomTypeAsync(WavesRoomTypesEnum roomType)
        {
            var connection = _localConnectionInfoRepository.GetLocalConnectionInfoForId(_device.DeviceId);
            if (connection == null)
            {
                return new Response(null, AppErrorConstants.NoConnectionInfo);
            }

            try
            {
                var wavesService = _clientFactory.CreateWavesServiceFor(connection);
                await wavesService.SetRoomTypeAsync(roomType).ExecuteBlockingCall().ConfigureAwait(false);
                SaveRoomTypeToReport(roomType);
                return new Response();
            }
            catch (Exception exception)
            {
                _logger.LogError(exception);
                return exception.AsErrorResponse();
            }
        }

        /// <summary>
        /// Converts the device room type to the report's RoomType and saves it, but only when the
        /// active report is a WavesReport.
        /// </summary>
        private void SaveRoomTypeToReport(WavesRoomTypesEnum locRoomType)
        {
            var report = _reportManager.GetActiveReport();
            if (report is WavesReport wavesReport)
            {
                wavesReport.Report.RoomType = locRoomType.ToRoomType();
                _reportManager.UpdateActiveReport(wavesReport);
            }
        }
    }
}
