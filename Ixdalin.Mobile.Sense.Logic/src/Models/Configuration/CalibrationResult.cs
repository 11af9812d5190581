using Ixdalin.Mobile.Sdk.VentilationControl.Enums;
using Ixdalin.Mobile.Sdk.VentilationControl.Responses;

namespace Ixdalin.Mobile.Sense.Logic.Models.Configuration;

/// <summary>
/// Calibration outcome of a Waves device, with flow rates and pressures in the user's preferred
/// units; the actual flow rate is capped at the maximum the device reached.
/// </summary>
public class CalibrationResult
{
    public CalibrationResponse Result { get; set; }
    public CalibrationStateEnum State { get; set; }
    public double RequestedFlowrate { get; set; }
    public double ActualFlowrate { get; set; }
}
