/*
 * Reads and starts calibration of a Waves ventilation device over its local connection, and
 * records the outcome in the active report. Each device call first looks up the connection info by
 * the device id and builds a new service client from it. A missing connection gives a
 * NoConnectionInfo error response, and other exceptions are logged and returned as error
 * responses. A background poll publishes every calibration state through the event aggregator
 * until it sees Completed, then fills and queues the Waves report. In both the status and the
 * report, a nominal flow rate above the measured maximum counts as a failed calibration.
 */
using Prism.Events;
using Ixdalin.Mobile.Core.Logic.Managers;
using Ixdalin.Mobile.Sdk.Core.Logging;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.IotData.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Responses;
using Ixdalin.Mobile.Sdk.VentilationControl.Services;
using Ixdalin.Mobile.Sense.Constants;
using Ixdalin.Mobile.Sense.Logic.Constants;
using Ixdalin.Mobile.Sense.Logic.Events;
using Ixdalin.Mobile.Sense.Logic.Extensions;
using Ixdalin.Mobile.Sense.Logic.Managers;
using Ixdalin.Mobile.Sense.Logic.Managers.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Models.Configuration;
using Ixdalin.Mobile.Sense.Logic.Models.Report;
using Ixdalin.Mobile.Sense.Logic.Models.Units.Flowrate;
using Ixdalin.Mobile.Sense.Logic.Models.Units.Pressure;
using Ixdalin.Mobile.Sense.Logic.Repositories;
using System.Linq;
using System.Net.Http;

namespace Ixdalin.Mobile.Sense.Logic.Devices.Waves;

internal class WavesCalibrationManager : ICalibrationManager
{
    private readonly IUnitsManager _unitsManager;
    private readonly ILocalConnectionInfoRepository _localConnectionInfoRepository;
    private readonly IHttpClientFactory _clientFactory;
    private readonly IEventAggregator _eventAggregator;
    private readonly IReportManager _reportManager;
    private readonly ILogger _logger;
    /// <summary>
    /// Its DeviceId is the key for every connection lookup, so all calls target this one device.
    /// </summary>
    private readonly Device _device;

    internal WavesCalibrationManager(Device device,
        ILocalConnectionInfoRepository localConnectionInfoRepository,
        IEventAggregator eventAggregator,
        IUnitsManager unitsManager,
        IReportManager reportManager,
        IHttpClientFactory clientFactory,
        ILogger logger)
    {
        _device = device;
        _localConnectionInfoRepository = localConnectionInfoRepository;
        _clientFactory = clientFactory;
        _eventAggregator = eventAggregator;
        _unitsManager = unitsManager;
        _reportManager = reportManager;
        _logger = logger;
    }

    /// <summary>
    /// Makes three device calls one after another (result, state, nominal flow rate), then converts
    /// the readings into the user's preferred units. The state is overridden when the requested
    /// flow cannot be reached.
    /// </summary>
    public async Task<Response<CalibrationResult>> GetCalibrationStatusAsync()
    {
        var connection = _localConnectionInfoRepository.GetLocalConnectionInfoForId(_device.DeviceId);

        if (connection is null) { return new Response<CalibrationResult>(default, AppErrorConstants.NoConnectionInfo); }

        try
        {
            var wavesService = _clientFactory.CreateWavesServiceFor(connection);

            // The preferred units are read once, so all converted values in one result share the
            // same units.
            var flowrateType = _unitsManager.GetPreferredUnitTypeFlowrate();
            var pressureType = _unitsManager.GetPreferredUnitTypePressure();

            var calibrationStatus = await wavesService.GetCalibrationResultAsync().ExecuteBlockingCall().ConfigureAwait(false);
            var state = await wavesService.GetCalibrationStateAsync().ExecuteBlockingCall().ConfigureAwait(false);
            var flowrate = await wavesService.GetNominalFlowRateAsync().ExecuteBlockingCall().ConfigureAwait(false);

            // Casting to CubicMeterPerHour marks the raw reading as that unit before converting it
            // to the preferred flow-rate unit. The value is kept dynamic so the later comparison
            // with the double MaxFlowRate is resolved at runtime.
            dynamic requestedFlowrate = flowrateType.Cast((CubicMeterPerHour)flowrate);
            var result = new CalibrationResult
            {
                Result = new CalibrationResponse
                {
                    Performed = calibrationStatus.Performed,
                    MaxFlowRate = Convert.ToDouble(flowrateType.Cast((CubicMeterPerHour)calibrationStatus.MaxFlowRate)),
                    MaxPressure = Convert.ToDouble(pressureType.Cast((Pascal)calibrationStatus.MaxPressure)),
                    Pressure = Convert.ToDouble(pressureType.Cast((Pascal)calibrationStatus.Pressure))
                },
                State = state.Id,
                RequestedFlowrate = requestedFlowrate,
                ActualFlowrate = requestedFlowrate
            };

            // Both sides are in the same preferred unit. For example, a requested 300 against a
            // maximum of 250 sets ActualFlowrate to 250 and State to Failed. A requested 200
            // leaves both the actual flow rate and the device-reported state unchanged.
            if (requestedFlowrate > result.Result.MaxFlowRate)
            {
                result.ActualFlowrate = result.Result.MaxFlowRate;
                result.State = Sdk.VentilationControl.Enums.CalibrationStateEnum.Failed;
            }

            return ResponseFactory.AsResponse(result);
        }
        catch (System.Exception ex)
        {
            _logger.LogError(ex);

            return ex.AsErrorResponse<CalibrationResult>();
        }
    }

    /// <summary>
    /// Asks the device to begin calibration and wraps the device's state reply in a response.
    /// </summary>
    public async Task<Response<Sdk.VentilationControl.Models.CalibrationState>> StartDeviceCalibrationFlow()
    {
        var connection = _localConnectionInfoRepository.GetLocalConnectionInfoForId(_device.DeviceId);

        if (connection is null)
        {
            return new Response<Sdk.VentilationControl.Models.CalibrationState>(default, AppErrorConstants.NoConnectionInfo);
        }

        try
        {
            var wavesService = _clientFactory.CreateWavesServiceFor(connection);

            var response = await wavesService.StartCalibrationAsync().ExecuteBlockingCall().ConfigureAwait(false);

            return ResponseFactory.AsResponse(response);
        }
        catch (Exception exception)
        {
            _logger.LogError(exception);

            return exception.AsErrorResponse<Sdk.VentilationControl.Models.CalibrationState>();
        }
    }

    /// <summary>
    /// Returns as soon as the loop is scheduled; progress arrives only through
    /// WavesCalibrationUpdate events. The loop runs until the device reports Completed or the token
    /// is cancelled.
    /// </summary>
    public void StartListeningForCalibrationUpdates(CancellationToken cancellationToken)
    {
        try
        {
            var task = Task.Factory.StartNew(async () =>
            {
                while (true)
                {
                    // The token is checked once per pass. A cancellation therefore takes effect
                    // after the current call and delay have finished.
                    cancellationToken.ThrowIfCancellationRequested();
                    // The connection is looked up on every pass, so connection info saved after
                    // polling starts is picked up. While it is absent, the loop only waits and
                    // tries again.
                    var connection = _localConnectionInfoRepository.GetLocalConnectionInfoForId(_device.DeviceId);

                    if (connection is not null)
                    {
                        try
                        {
                            var wavesService = _clientFactory.CreateWavesServiceFor(connection);

                            var response = await wavesService.GetCalibrationStateAsync().ExecuteBlockingCall().ConfigureAwait(false);
                            if (response is not null)
                            {
                                // Every non-null state is published, including Completed, so
                                // subscribers also see the final state.
                                _eventAggregator.GetEvent<WavesCalibrationUpdate>().Publish(response);

                                if (response.Id == Sdk.VentilationControl.Enums.CalibrationStateEnum.Completed)
                                {
                                    // The report update is not awaited. The loop breaks while the
                                    // report is still being filled in the background.
                                    AddReportForCalibrationAsync();
                                    break;
                                }
                            }
                        }
                        catch (System.Exception ex)
                        {
                            // A failed poll is only logged, and polling resumes after the usual
                            // delay.
                            _logger.LogError(ex);
                        }
                    }

                    await Task.Delay(ManagerConstants.WavesCalibrationPollingDelayInMilliseconds);
                }
            }, TaskCreationOptions.LongRunning);
        }
        catch (TaskCanceledException)
        {
        }
    }

    /// <summary>
    /// Does nothing unless the active report is a WavesReport. Unlike the status method, values
    /// here stay in the device's own units and are rounded to integers by Convert.ToInt32.
    /// </summary>
    private async void AddReportForCalibrationAsync()
    {
        var report = _reportManager.GetActiveReport();

        if (report is WavesReport wr)
        {
            var connection = _localConnectionInfoRepository.GetLocalConnectionInfoForId(_device.DeviceId);

            try
            {
                var wavesService = _clientFactory.CreateWavesServiceFor(connection);
                var calibrationStatus = await wavesService.GetCalibrationResultAsync().ExecuteBlockingCall().ConfigureAwait(false);
                var flowrate = await wavesService.GetNominalFlowRateAsync().ExecuteBlockingCall().ConfigureAwait(false);

                var actualFlowRate = flowrate;
                var isSuccess = true;

                // This is the same rule as the status check. For example, a nominal 300 against a
                // maximum of 250 records an actual flow rate of 250 with IsSuccess false, while
                // the requested flow rate stays 300.
                if (flowrate > calibrationStatus.MaxFlowRate)
                {
                    actualFlowRate = calibrationStatus.MaxFlowRate;
                    isSuccess = false;
                }

                var calibrationResult = new WavesCalibrationResult
                {
                    ActualFlowRate = Convert.ToInt32(actualFlowRate),
                    ActualPressure = Convert.ToInt32(calibrationStatus.Pressure),
                    RequestedFlowRate = Convert.ToInt32(flowrate),
                    MaxFlowRate = Convert.ToInt32(calibrationStatus.MaxFlowRate),
                    MaxPressure = Convert.ToInt32(calibrationStatus.MaxPressure),
                    IsSuccess = isSuccess
                };

                wr.Report.CalibrationResult = calibrationResult;
                wr.Report.CalibrationDate = DateTime.UtcNow;
                // The report state follows the flow check: InstalledWithSuccess when the nominal
                // flow was reachable, otherwise InstalledWithErrors.
                wr.Report.State = isSuccess ? DeviceMeasurementStateEnum.InstalledWithSuccess : DeviceMeasurementStateEnum.InstalledWithErrors;
            }
            catch (System.Exception ex)
            {
                _logger.LogError(ex);
            }

            // These lines run even when the device calls above failed. The units are then written
            // without a calibration result, and the report is still saved and queued.
            var preferences = _unitsManager.GetUnitPreferences();
            wr.Report.ClockUnit = preferences.Clock.GetDescription();
            wr.Report.FlowRateUnit = preferences.Flowrate.GetDescription();
            wr.Report.TemperatureUnit = preferences.Temperature.GetDescription();

            // The report is updated before it is queued, so the queued copy carries the
            // calibration data and units set above.
            _reportManager.UpdateActiveReport(report);
            _reportManager.SendActiveReportToQueue();
        }
    }
}
