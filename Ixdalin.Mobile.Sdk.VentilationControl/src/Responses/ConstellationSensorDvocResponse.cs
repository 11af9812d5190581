using Newtonsoft.Json;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;

namespace Ixdalin.Mobile.Sdk.VentilationControl.Responses
{
  /// <summary>
  /// Sensor spdvoc response
  /// </summary>
  public class ConstellationSensorDvocResponse : BaseSensorResponse
  {
    /// <summary>
    /// Parameters of spdvoc
    /// </summary>
    [JsonProperty("parameter", NullValueHandling = NullValueHandling.Ignore)]
    public SpDvoc Parameter { get; set; }
  }
}
