using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sense.Logic.Models.Report.Interfaces;

namespace Ixdalin.Mobile.Sense.Logic.Managers.Interfaces;

/// <summary>
/// The installation report being edited, and the queue of reports waiting to sync.
/// </summary>
public interface IReportManager
{
    /// <summary>
    /// Gets active report
    /// </summary>
    /// <returns></returns>
    IReport GetActiveReport();

    /// <summary>
    /// Updates the active report
    /// </summary>
    void UpdateActiveReport(IReport report);

    /// <summary>
    /// Sends active report to queue
    /// </summary>
    void SendActiveReportToQueue();

    /// <summary>
    /// Syncs reports in the queue
    /// </summary>
    void SyncReports(Func<string, City[]> funcSearchCitiesForBelgium);
}
