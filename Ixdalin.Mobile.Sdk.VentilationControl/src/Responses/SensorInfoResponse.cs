using System.Collections.Generic;
using Newtonsoft.Json;

namespace Ixdalin.Mobile.Sdk.VentilationControl.Responses
{
  /// <summary>
  /// Sensor info response
  /// </summary>
  public class SensorInfoResponse
  {
    /// <summary>
    /// Sensor type e.g. spd, spco2, spt, spn, spl, spprh avoc
    /// </summary>
    [JsonProperty("type")]
    public string SensorType { get; set; }
    /// <summary>
    /// Sensor name
    /// </summary>
    [JsonProperty("name")]
    public string SensorName { get; set; }
    /// <summary>
    /// Indicates if sensor is active or not
    /// </summary>
    [JsonProperty("active")]
    public bool Active { get; set; }
    /// <summary>
    /// List of supported parameters 
    /// </summary>
    [JsonProperty("parameter")]
    public Dictionary<string, (string unit, string value)> Parameters { get; set; }
  }
}
