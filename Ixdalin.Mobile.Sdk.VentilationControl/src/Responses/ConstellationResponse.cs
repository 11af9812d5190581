using Newtonsoft.Json;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;

namespace Ixdalin.Mobile.Sdk.VentilationControl.Responses
{
  /// <summary>
  /// Constellation response
  /// </summary>
  public class ConstellationResponse
  {
    /// <summary>
    /// Global response for constellation
    /// </summary>
    [JsonProperty("global")]
    public GlobalConstellationResponse Global { get; set; }
    /// <summary>
    /// Global room responses
    /// </summary>
    [JsonProperty("room", NullValueHandling = NullValueHandling.Ignore)]
    public RoomZeroConstellationResponse Room { get; set; }
    /// <summary>
    /// Global sensor responses
    /// </summary>
    [JsonProperty("sensor", NullValueHandling = NullValueHandling.Ignore)]
    public SensorZeroConstellationResponse Sensor { get; set; }
    /// <summary>
    /// Global actutator responses
    /// </summary>
    [JsonProperty("actuator", NullValueHandling = NullValueHandling.Ignore)]
    public ConstellationActuator Actuator { get; set; }
  }
}
