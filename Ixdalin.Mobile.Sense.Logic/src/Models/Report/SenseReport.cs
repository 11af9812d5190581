using Ixdalin.Mobile.Sdk.IotData.Requests;
using Ixdalin.Mobile.Sense.Logic.Models.Report.Interfaces;

namespace Ixdalin.Mobile.Sense.Logic.Models.Report;

/// <summary>
/// Setup report of a Sense device, queued until it is sent to the cloud.
/// </summary>
public class SenseReport : IReport
{
    public Guid Id { get; set; } = Guid.NewGuid();
    public ReportStatusEnum Status { get; set; }
    public ReportSenseSetupRequest Report { get; set; }
}
