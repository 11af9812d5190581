using Newtonsoft.Json;

namespace Ixdalin.Mobile.Sdk.VentilationControl.Responses
{
  /// <summary>
  /// Calibration state response
  /// </summary>
  public class CalibrationStateResponse
  {
    /// <summary>
    /// Id of raised event
    /// </summary>
    [JsonProperty("id")]
    public string Id { get; set; }
    /// <summary>
    /// Progress of calibration
    /// </summary>
    [JsonProperty("progress")]
    public double Progress { get; set; }
    /// <summary>
    /// Left over of calibration progress
    /// </summary>
    [JsonProperty("remaining")]
    public double Remaining { get; set; }
  }
}
