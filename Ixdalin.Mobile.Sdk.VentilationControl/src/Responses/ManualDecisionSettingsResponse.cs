using System.Collections.Generic;
using Newtonsoft.Json;

namespace Ixdalin.Mobile.Sdk.VentilationControl.Responses
{
  /// <summary>
  /// Response for Manual decision API
  /// </summary>
  public class ManualDecisionSettingsResponse
  {
    /// <summary>
    /// Whether the Manual decision is enabled or not
    /// </summary>
    [JsonProperty("enable")]
    [JsonRequired]
    public bool Enable { get; set; }

    /// <summary>
    /// All the limit sensors which has the limits to control
    /// the material activity in Ixdalin Healthbox3.0cC/EVO 
    /// Sensors included: CO2, VOC, INDEX, Humidity
    /// </summary>
    [JsonProperty("limits")]
    [JsonRequired]
    public IEnumerable<ManualSensorResponse> Limits { get; set; }
  }
}
