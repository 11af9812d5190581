using Newtonsoft.Json;
using Ixdalin.Mobile.Sdk.Core.Models;

namespace Ixdalin.Mobile.Sdk.VentilationControl.Responses
{
  /// <summary>
  /// Sensors used for the decisoion
  /// </summary>
  public class ManualSensorResponse
  {
    /// <summary> 
    /// The senson type(ex.: "temepratrue, "humidity", "co2", "voc")
    /// </summary>
    [JsonProperty("sensor")]
    [JsonRequired]
    public SensorType Sensor { get; set; }

    /// <summary>
    /// Lower limit
    /// </summary>
    [JsonProperty("low")]
    [JsonRequired]
    public float Low { get; set; }

    /// <summary>
    /// Higher limit
    /// </summary>
    [JsonProperty("high")]
    [JsonRequired]
    public float High { get; set; }
  }
}
