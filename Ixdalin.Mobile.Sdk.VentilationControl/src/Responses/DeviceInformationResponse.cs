using Newtonsoft.Json;

namespace Ixdalin.Mobile.Sdk.VentilationControl.Responses
{
  /// <summary>
  /// Device information response
  /// </summary>
  public class DeviceInformationResponse
  {
    /// <summary>
    /// Device stat
    /// </summary>
    [JsonProperty("device_state")]
    public string DeviceState { get; set; }
    /// <summary>
    /// Calibration information
    /// </summary>
    [JsonProperty("calibration_result")]
    public CalibrationInformationResponse CalibrationResult { get; set; }
  }
}
