using Ixdalin.Mobile.Sdk.IotData.Requests;
using Ixdalin.Mobile.Sense.Logic.Models.Report.Interfaces;

namespace Ixdalin.Mobile.Sense.Logic.Models.Report;

/// <summary>
/// Calibration report of a Waves device, queued until it is sent to the cloud.
/// </summary>
public class WavesReport : IReport
{
    public Guid Id { get; set; } = Guid.NewGuid();
    public ReportStatusEnum Status { get; set; }
    public ReportWavesCalibrationRequest Report { get; set; }
}
