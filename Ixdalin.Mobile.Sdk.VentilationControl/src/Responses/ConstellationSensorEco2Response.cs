using Newtonsoft.Json;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;

namespace Ixdalin.Mobile.Sdk.VentilationControl.Responses
{
  /// <summary>
  /// Sensor speco2 response
  /// </summary>
  public class ConstellationSensorEco2Response : BaseSensorResponse
  {
    /// <summary>
    /// Parameters of speco2
    /// </summary>
    [JsonProperty("parameter", NullValueHandling = NullValueHandling.Ignore)]
    public SpEco2 Parameter { get; set; }
  }
}
