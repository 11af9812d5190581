using System.Collections.Generic;
using Newtonsoft.Json;
using Ixdalin.Mobile.Sdk.VentilationControl.Models.RedundantModel;

namespace Ixdalin.Mobile.Sdk.VentilationControl.Responses
{
  /// <summary>
  /// Response for Comfort Index settings
  /// </summary>
  public class ComfortIndexSettingsResponse
  {
    /// <summary>
    /// Whether the CI default parameters are enabled or not
    /// </summary>
    [JsonProperty("default")]
    [JsonRequired]
    public bool Default { get; set; }

    /// <summary>
    /// List of preferred sensors 
    /// with corresponding weights enabled for CI calculation 
    /// Contains only active sensors so the count depends on present sensors
    /// </summary>
    [JsonProperty("preferred_sensors")]
    [JsonRequired]
    public IEnumerable<SensorWeight> PreferredSensors { get; set; }
  }
}
