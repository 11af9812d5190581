using System.Collections.Generic;
using Newtonsoft.Json;

namespace Ixdalin.Mobile.Sdk.VentilationControl.Responses
{
  /// <summary>
  /// Static response
  /// </summary>
  public class StaticResponse
  {
    /// <summary>
    /// Enable static or not
    /// </summary>
    [JsonProperty("enable")]
    public bool Enable { get; set; }
    /// <summary>
    /// Minimum value 
    /// </summary>
    [JsonProperty("minimum")]
    public double Minimum { get; set; }
    /// <summary>
    /// Maximum value
    /// </summary>
    [JsonProperty("maximum")]
    public double Maximum { get; set; }
    /// <summary>
    /// Coefficients for day channels
    /// </summary>
    [JsonProperty("coefficients")]
    public List<double> Coefficients { get; set; }
    /// <summary>
    /// Level below which a specific change in static pressure is necessary 
    /// to get a large effect on the airflow
    /// </summary>
    [JsonProperty("average")]
    public int Average { get; set; }
    /// <summary>
    /// Level above which the response of a specific change in static pressure is rather limited
    /// </summary>
    [JsonProperty("decay")]
    public int Decay { get; set; }
    /// <summary>
    /// List of coefficients for alternating days
    /// </summary>
    [JsonProperty("alternating", NullValueHandling = NullValueHandling.Ignore)]
    public List<double> Alternating { get; set; }
    /// <summary>
    /// Enables/disables the coefficients alternating function
    /// </summary>
    [JsonProperty("enable_alternating", NullValueHandling = NullValueHandling.Ignore)]
    public bool EnableAlternating { get; set; }
  }
}
