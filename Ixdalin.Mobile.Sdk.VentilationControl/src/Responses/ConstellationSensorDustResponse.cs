using Newtonsoft.Json;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;

namespace Ixdalin.Mobile.Sdk.VentilationControl.Responses
{
  /// <summary>
  /// Sensor spd response
  /// </summary>
  public class ConstellationSensorDustResponse : BaseSensorResponse
  {
    /// <summary>
    /// Parameters of spd
    /// </summary>
    [JsonProperty("parameter", NullValueHandling = NullValueHandling.Ignore)]
    public SpDust Parameter { get; set; }
  }
}
