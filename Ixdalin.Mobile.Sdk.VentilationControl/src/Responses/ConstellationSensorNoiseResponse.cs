using Newtonsoft.Json;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;

namespace Ixdalin.Mobile.Sdk.VentilationControl.Responses
{
  /// <summary>
  /// Sensor spn response
  /// </summary>
  public class ConstellationSensorNoiseResponse : BaseSensorResponse
  {
    /// <summary>
    /// Parameters of spn
    /// </summary>
    [JsonProperty("parameter", NullValueHandling = NullValueHandling.Ignore)]
    public SpNoise Parameter { get; set; }
  }
}
