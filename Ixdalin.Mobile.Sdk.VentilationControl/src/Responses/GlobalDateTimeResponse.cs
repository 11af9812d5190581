using Newtonsoft.Json;

namespace Ixdalin.Mobile.Sdk.VentilationControl.Responses
{
  /// <summary>
  /// Global datetime response
  /// </summary>
  public class GlobalDateTimeResponse
  {
    /// <summary>
    /// Timezone offset
    /// </summary>
    [JsonProperty("timezone")]
    [JsonRequired]
    public string Timezone { get; set; }
    /// <summary>
    /// Current time
    /// </summary>
    [JsonProperty("time")]
    public string Time { get; set; }
    /// <summary>
    /// Current date
    /// </summary>
    [JsonProperty("date")]
    public string Date { get; set; }
  }
}
