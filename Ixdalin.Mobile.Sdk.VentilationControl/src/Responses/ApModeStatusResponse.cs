using Newtonsoft.Json;

namespace Ixdalin.Mobile.Sdk.VentilationControl.Responses
{
  /// <summary>
  /// Ap mode status response
  /// </summary>
  public class ApModeStatusResponse
  {
    /// <summary>
    /// Wifi status
    /// </summary>
    [JsonProperty("status")]
    public string Status { get; set; }
    /// <summary>
    /// Errors if any while connecting
    /// </summary>
    [JsonProperty("connection_error")]
    public string ConnectionError { get; set; }
    /// <summary>
    /// Connected SSID
    /// </summary>
    [JsonProperty("ssid")]
    public string Ssid { get; set; }
    /// <summary>
    /// Ip address
    /// </summary>
    [JsonProperty("IP")]
    public string Ip { get; set; }
    /// <summary>
    /// Mac address
    /// </summary>
    [JsonProperty("MAC")]
    public string Mac { get; set; }
  }
}
