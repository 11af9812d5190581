using LiteDB;
using Microsoft.Maui.Storage;
using Ixdalin.Mobile.Sense.Constants;
using Ixdalin.Mobile.Sense.Logic.Models.Report;
using Ixdalin.Mobile.Sense.Logic.Models.Report.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Repositories.Interfaces;

namespace Ixdalin.Mobile.Sense.Logic.Repositories;

/// <summary>
/// Keeps the active report and the queue of reports to sync in a LiteDB file (reports.db) under the
/// app's data directory, so unsent reports survive a restart. Reports are stored with their
/// concrete type, so a Waves or Sense report reads back as itself.
/// </summary>
internal class ReportRepository : IReportRepository
{
    private const string QueueCollectionName = "reports";
    private const string ActiveReportCollectionName = "active_report";

    /// <summary>
    /// Shared connection: the file is opened per operation, so the sync task and the UI can both
    /// use it.
    /// </summary>
    private readonly Lazy<LiteDatabase> _database = new(() => new LiteDatabase(
        $"Filename={Path.Combine(FileSystem.AppDataDirectory, ManagerConstants.ReportsDatabaseName)};Connection=shared"));

    private ILiteCollection<IReport> Queue => _database.Value.GetCollection<IReport>(QueueCollectionName);

    private ILiteCollection<IReport> ActiveReport => _database.Value.GetCollection<IReport>(ActiveReportCollectionName);

    public List<IReport> GetAllUnsyncedReports()
    {
        return Queue.FindAll().Where(r => r.Status == ReportStatusEnum.NotSynced).ToList();
    }

    /// <summary>
    /// Adds the active report to the queue, or replaces its queued copy when it was sent before.
    /// </summary>
    public void SendActiveReportToQueue()
    {
        var activeReport = GetActiveReport();
        if (activeReport is not null)
        {
            Queue.Upsert(activeReport.Id, activeReport);
        }
    }

    public void ClearSyncedReports()
    {
        foreach (var report in Queue.FindAll().Where(r => r.Status == ReportStatusEnum.Synced).ToList())
        {
            Queue.Delete(report.Id);
        }
    }

    public void DeleteReport(IReport report)
    {
        Queue.Delete(report.Id);
    }

    public void UpdateReportInQueue(IReport report)
    {
        Queue.Update(report.Id, report);
    }

    public void UpdateActiveReport(IReport report)
    {
        ActiveReport.DeleteAll();
        ActiveReport.Insert(report.Id, report);
    }

    /// <summary>
    /// Null until a configuration has started a report.
    /// </summary>
    public IReport GetActiveReport()
    {
        return ActiveReport.FindAll().FirstOrDefault();
    }
}
