using Ixdalin.Mobile.Sense.Logic.Models.Report.Interfaces;

namespace Ixdalin.Mobile.Sense.Logic.Repositories.Interfaces;

/// <summary>
/// Internal report storage behind IReportManager.
/// </summary>
internal interface IReportRepository
{
    /// <summary>
    /// Gets all unsynced reports
    /// </summary>
    /// <returns></returns>
    List<IReport> GetAllUnsyncedReports();

    /// <summary>
    /// Sends active report to queue
    /// </summary>
    void SendActiveReportToQueue();

    /// <summary>
    /// Clears synced reports
    /// </summary>
    void ClearSyncedReports();

    /// <summary>
    /// Deletes a single report
    /// </summary>
    void DeleteReport(IReport report);

    /// <summary>
    /// Updates a single report in the queue
    /// </summary>
    void UpdateReportInQueue(IReport report);

    /// <summary>
    /// Updates the active report
    /// </summary>
    void UpdateActiveReport(IReport report);

    /// <summary>
    /// Gets active report
    /// </summary>
    /// <returns></returns>
    IReport GetActiveReport();
}
