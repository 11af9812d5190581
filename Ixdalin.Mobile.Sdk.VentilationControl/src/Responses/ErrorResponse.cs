using Newtonsoft.Json;

namespace Ixdalin.Mobile.Sdk.VentilationControl.Responses
{
  /// <summary>
  /// Error response
  /// </summary>
  public class ErrorResponse
  {
    /// <summary>
    /// Error code
    /// </summary>
    [JsonProperty("code")]
    public int Code { get; set; }
    /// <summary>
    /// Time of error
    /// </summary>
    [JsonProperty("time")]
    public string Time { get; set; }
    /// <summary>
    /// Description of error
    /// </summary>
    [JsonProperty("description")]
    public string Description { get; set; }
    /// <summary>
    /// Error severity
    /// </summary>
    [JsonProperty("severity")]
    public string Severity { get; set; }
  }
}
