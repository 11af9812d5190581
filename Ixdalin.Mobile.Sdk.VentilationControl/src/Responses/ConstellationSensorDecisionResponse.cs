using Newtonsoft.Json;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;

namespace Ixdalin.Mobile.Sdk.VentilationControl.Responses
{
  /// <summary>
  /// Sensor 3 response
  /// </summary>
  public class ConstellationSensorDecisionResponse : BaseSensorResponse
  {
    /// <summary>
    /// Parameters of sensor 3 
    /// </summary>
    [JsonProperty("trigger", NullValueHandling = NullValueHandling.Ignore)]
    public SpDecisionTrigger Parameter { get; set; }
  }
}
