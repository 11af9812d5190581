using System.Collections.Generic;
using Newtonsoft.Json;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;

namespace Ixdalin.Mobile.Sdk.VentilationControl.Responses
{
  /// <summary>
  /// Silent response
  /// </summary>
  public class SilentResponse
  {
    /// <summary>
    /// Whether silent mode enabled ot not
    /// </summary>
    [JsonProperty("enable")]
    public bool Enable { get; set; }
    /// <summary>
    /// Reduction value for silent mode
    /// </summary>
    [JsonProperty("reduction")]
    public double Reduction { get; set; }
    /// <summary>
    /// Parameter list for monday
    /// </summary>
    [JsonProperty("monday")]
    public List<SilentDayParameters> Monday { get; set; }
    /// <summary>
    /// Parameter list for tuesday
    /// </summary>
    [JsonProperty("tuesday")]
    public List<SilentDayParameters> Tuesday { get; set; }
    /// <summary>
    /// Parameter list for wednesday
    /// </summary>
    [JsonProperty("wednesday")]
    public List<SilentDayParameters> Wednesday { get; set; }
    /// <summary>
    /// Parameter list for thursday
    /// </summary>
    [JsonProperty("thursday")]
    public List<SilentDayParameters> Thursday { get; set; }
    /// <summary>
    /// Parameter list for friday
    /// </summary>
    [JsonProperty("friday")]
    public List<SilentDayParameters> Friday { get; set; }
    /// <summary>
    /// Parameter list for saturday
    /// </summary>
    [JsonProperty("saturday")]
    public List<SilentDayParameters> Saturday { get; set; }
    /// <summary>
    /// Parameter list for sunday
    /// </summary>
    [JsonProperty("sunday")]
    public List<SilentDayParameters> Sunday { get; set; }
  }
}
