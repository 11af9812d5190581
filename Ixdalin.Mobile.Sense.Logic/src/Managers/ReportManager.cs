/*
 * Pushes locally queued installation reports to the device service in the background. SyncReports
 * runs one background pass at a time, guarded by a flag and a lock. In each pass, every unsynced
 * report gets its installation address repaired: a missing Belgian city id is looked up again and
 * empty fields are filled with "-". Reports with a valid address go to the waves or sense endpoint
 * and are marked synced on success, while invalid ones are deleted. The other methods pass
 * straight through to the report repository.
 */
using Ixdalin.Mobile.Sdk.Core.Logging;
using Ixdalin.Mobile.Sdk.IotData.Services;
using Ixdalin.Mobile.Core.Ui.Utils.Loggers;
using Ixdalin.Mobile.Sense.Logic.Extensions;
using Ixdalin.Mobile.Sense.Logic.Managers.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Models.Report;
using Ixdalin.Mobile.Sense.Logic.Models.Report.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Repositories.Interfaces;

namespace Ixdalin.Mobile.Sense.Logic.Managers;

internal class ReportManager : IReportManager
{
    private readonly IDeviceService _deviceService;
    private readonly IReportRepository _reportRepository;
    private readonly ILogger _logger;
    private readonly IAnalyticsLogger _analyticsLogger;

    /// <summary>
    /// Set while a sync pass runs so that overlapping SyncReports calls return without work; reset
    /// in the pass's finally block.
    /// </summary>
    private bool _isSyncing = false;
    private readonly object _isSyncingLock = new();

    public ReportManager(
        IDeviceService deviceService,
        IReportRepository reportRepository,
        ILogger logger,
        IAnalyticsLogger analyticsLogger)
    {
        _deviceService = deviceService;
        _reportRepository = reportRepository;
        _logger = logger;
        _analyticsLogger = analyticsLogger;
    }

    public IReport GetActiveReport()
    {
        return _reportRepository.GetActiveReport();
    }

    public void UpdateActiveReport(IReport report)
    {
        _reportRepository.UpdateActiveReport(report);
    }

    public void SendActiveReportToQueue()
    {
        _reportRepository.SendActiveReportToQueue();
    }

    /// <summary>
    /// Returns at once: the work runs on the thread pool and its task is handed to Forget, so
    /// callers cannot await it. The delegate looks up Belgian cities by name for addresses whose
    /// city id is missing.
    /// </summary>
    public void SyncReports(Func<string, Sdk.Core.Models.City[]> funcSearchCitiesForBelgium)
    {
        Task.Run(async () =>
        {
            // Cheap check outside the lock; the check inside the lock decides, so two passes
            // starting together cannot both set the flag.
            if (_isSyncing)
            {
                return;
            }

            lock (_isSyncingLock)
            {
                if (_isSyncing)
                {
                    return;
                }

                _isSyncing = true;
            }

            try
            {
                var reports = _reportRepository.GetAllUnsyncedReports();
                foreach (var report in reports)
                {
                    // A failing report, including an unsupported report type, is logged and
                    // tracked, and the loop goes on with the next one.
                    try
                    {
                        switch (report)
                        {
                            case WavesReport wavesReport:
                                {
                                    var wavesAddress = wavesReport.Report.InstallationAddress;
                                    // The city lookup runs before CorrectAddressValues so it sees
                                    // the stored name and postal code rather than "-"
                                    // placeholders.
                                    WorkaroundCacheFix(funcSearchCitiesForBelgium, wavesAddress);
                                    CorrectAddressValues(wavesAddress);

                                    // Only send if they are filled in correctly
                                    if (AddressValuesAreValid(wavesAddress))
                                    {
                                        var wavesResponse = await _deviceService.ReportWavesCalibrationAsync(wavesReport.Report);
                                        // On a failed response nothing is changed, so the report
                                        // keeps its unsynced status.
                                        if (wavesResponse.Success)
                                        {
                                            wavesReport.Status = ReportStatusEnum.Synced;
                                            _reportRepository.UpdateReportInQueue(wavesReport);
                                        }
                                    }
                                    else
                                    {
                                        // An address that still fails validation, for example a
                                        // Belgian one whose city id could not be found, is removed
                                        // from the queue rather than kept.
                                        _reportRepository.DeleteReport(wavesReport);
                                    }

                                    break;
                                }
                            case SenseReport senseReport:
                                {
                                    var senseAddress = senseReport.Report.InstallationAddress;
                                    WorkaroundCacheFix(funcSearchCitiesForBelgium, senseAddress);
                                    CorrectAddressValues(senseAddress);

                                    // Only send if they are filled in correctly
                                    if (AddressValuesAreValid(senseAddress))
                                    {
                                        var senseResponse = await _deviceService.ReportSenseSetupAsync(senseReport.Report);
                                        if (senseResponse.Success)
                                        {
                                            senseReport.Status = ReportStatusEnum.Synced;
                                            _reportRepository.UpdateReportInQueue(senseReport);
                                        }
                                    }
                                    else
                                    {
                                        _reportRepository.DeleteReport(senseReport);
                                    }

                                    break;
                                }
                            default: throw new NotSupportedException($"{report.GetType()} is not supported in {System.Reflection.MethodBase.GetCurrentMethod()}");
                        }
                    }
                    catch (Exception ex)
                    {
                        _logger.LogError(ex);
                        _analyticsLogger.TrackError(ex);
                    }
                }

                // Runs after every report has been tried, so the reports marked synced in this
                // pass are removed in one step.
                _reportRepository.ClearSyncedReports();
            }
            catch (Exception ex)
            {
                _logger.LogError(ex);
            }
            finally
            {
                // Resets the flag even when the pass failed, so the next SyncReports call can
                // start a new pass.
                _isSyncing = false;
            }
        }).Forget();
    }

    /// <summary>
    /// Acts only on addresses with country code BE, a city without an id, and a non-null name and
    /// postal code. It searches cities by name and takes the first whose postal code equals the
    /// stored one. For example, a search returning cities with codes A and B for a stored code B
    /// gives the second city's id. With no match or a null result, the id stays null.
    /// </summary>
    private static void WorkaroundCacheFix(Func<string, Sdk.Core.Models.City[]> funcSearchCitiesForBelgium, Sdk.Core.Models.Address address)
    {
        // Workaround for api update in Brussels -> city guid can’t be retrieved from cache, so get it from the service again
        if (
            address is not null &&
            address.Country?.Code is not null && address.Country.Code.Equals("BE") &&
            address.City is not null &&
            !address.City.Id.HasValue &&
            address.City.Name is string cityName &&
            address.City.PostalCode is string postalCode)
        {
            var cities = funcSearchCitiesForBelgium(cityName);
            var city = cities?.FirstOrDefault(x => x.PostalCode == postalCode);

            address.City.Id = city?.Id;
        }
    }

    /// <summary>
    /// Fixes null or empty strings in place: the address id becomes null, while street, house
    /// number, PO box, city name and postal code become "-".
    /// </summary>
    private static void CorrectAddressValues(Sdk.Core.Models.Address address)
    {
        if (string.IsNullOrEmpty(address.Id))
        {
            address.Id = null;
        }

        if (string.IsNullOrEmpty(address.Street))
        {
            address.Street = "-";
        }

        if (string.IsNullOrEmpty(address.HouseNumber))
        {
            address.HouseNumber = "-";
        }

        if (string.IsNullOrEmpty(address.PoBox))
        {
            address.PoBox = "-";
        }

        if (string.IsNullOrEmpty(address.City.Name))
        {
            address.City.Name = "-";
        }

        if (string.IsNullOrEmpty(address.City.PostalCode))
        {
            address.City.PostalCode = "-";
        }
    }

    /// <summary>
    /// Rejects a BE address with no city id, and any address whose city is missing or has an empty
    /// name or postal code.
    /// </summary>
    private static bool AddressValuesAreValid(Sdk.Core.Models.Address address)
    {
        // CityId can't be null for Belgium otherwise the api will return an error
        if (address.Country?.Code?.Equals("BE") == true && address.City?.Id is null)
        {
            return false;
        }

        if (string.IsNullOrEmpty(address.City?.Name) || string.IsNullOrEmpty(address.City.PostalCode))
        {
            return false;
        }

        return true;
    }
}
