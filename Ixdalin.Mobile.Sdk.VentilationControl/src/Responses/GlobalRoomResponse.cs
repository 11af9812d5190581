using System.Collections.Generic;
using Newtonsoft.Json;

namespace Ixdalin.Mobile.Sdk.VentilationControl.Responses
{
  /// <summary>
  /// Global room response
  /// </summary>
  public class GlobalRoomResponse
  {
    /// <summary>
    /// Room type
    /// </summary>
    [JsonProperty("type")]
    public string Type { get; set; }
    /// <summary>
    /// Nominal value
    /// </summary>
    [JsonProperty("nominal")]
    [JsonRequired]
    public double Nominal { get; set; }
    /// <summary>
    /// Minimum value
    /// </summary>
    [JsonProperty("minimum")]
    [JsonRequired]
    public double Minimum { get; set; }
    /// <summary>
    /// Profile which to apply
    /// </summary>
    [JsonProperty("profile")]
    [JsonRequired]
    public int Profile { get; set; }
    /// <summary>
    /// Boost response
    /// </summary>
    [JsonProperty("boost")]
    public BoostResponse Boost { get; set; }
    /// <summary>
    /// Stop flow decision control
    /// </summary>
    [JsonProperty("stop_flow_decision_control", NullValueHandling = NullValueHandling.Ignore)]
    public EnableResponse StopFlowDecisionControl { get; set; }
    /// <summary>
    /// Demand
    /// </summary>
    [JsonProperty("demand")]
    public DemandResponse Demand { get; set; }
    /// <summary>
    /// Sensor presets per sensor
    /// </summary>
    [JsonProperty("sensor_presets", NullValueHandling = NullValueHandling.Ignore)]
    public List<SensorPresetsResponse> SensorPresets { get; set; }
  }
}
