using Newtonsoft.Json;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;

namespace Ixdalin.Mobile.Sdk.VentilationControl.Responses
{
  /// <summary>
  /// Sensor pressure response
  /// </summary>
  public class ConstellationSensorPressureResponse : BaseSensorResponse
  {
    /// <summary>
    /// Parameters of pressure
    /// </summary>
    [JsonProperty("parameter", NullValueHandling = NullValueHandling.Ignore)]
    public SpPressure Parameter { get; set; }
  }
}
