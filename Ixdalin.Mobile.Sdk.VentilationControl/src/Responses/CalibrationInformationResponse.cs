using Newtonsoft.Json;

namespace Ixdalin.Mobile.Sdk.VentilationControl.Responses
{
  /// <summary>
  /// Calibration information response
  /// </summary>
  public class CalibrationInformationResponse
  {
    /// <summary>
    /// Indicate calibration performed
    /// </summary>
    [JsonProperty("performed")]
    public bool Performed { get; set; }
    /// <summary>
    /// Indicate calibration with requested flowrate
    /// </summary>
    [JsonProperty("requested_flowrate")]
    public bool RequestedFlowRate { get; set; }
    /// <summary>
    /// Indicate max flowrate calculated
    /// </summary>
    [JsonProperty("max_flow_rate")]
    public double MaxFlowRate { get; set; }
    /// <summary>
    /// Indicate max rpm calculated
    /// </summary>
    [JsonProperty("max_rpm")]
    public double MaxRpm { get; set; }
    /// <summary>
    /// Indicate max pressure calculated
    /// </summary>
    [JsonProperty("max_pressure")]
    public double MaxPressure { get; set; }
    /// <summary>
    /// Indicate requested max pressure calculated
    /// </summary>
    [JsonProperty("requested_max_pressure")]
    public double Pressure { get; set; }
  }
}
