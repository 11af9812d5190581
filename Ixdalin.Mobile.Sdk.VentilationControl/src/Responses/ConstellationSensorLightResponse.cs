using Newtonsoft.Json;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;

namespace Ixdalin.Mobile.Sdk.VentilationControl.Responses
{
  /// <summary>
  /// Sensor spl response
  /// </summary>
  public class ConstellationSensorLightResponse : BaseSensorResponse
  {
    /// <summary>
    /// Parameters of spl
    /// </summary>
    [JsonProperty("parameter", NullValueHandling = NullValueHandling.Ignore)]
    public SpLight Parameter { get; set; }
  }
}
