using Newtonsoft.Json;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;

namespace Ixdalin.Mobile.Sdk.VentilationControl.Responses
{
  /// <summary>
  /// Client mode ping response
  /// </summary>
  public class ClientModePingResponse
  {
    /// <summary>
    /// Status of ping request
    /// </summary>
    [JsonProperty("status")]
    public string Status { get; set; }
    /// <summary>
    /// Google ping report
    /// </summary>
    [JsonProperty("ping_google")]
    public PingResponse PingGoogle { get; set; }
    /// <summary>
    /// Ixdalin ping report
    /// </summary>
    [JsonProperty("ping_ixdalin")]
    public PingResponse PingIxdalin { get; set; }
    /// <summary>
    /// Indicates internet connection 
    /// </summary>
    [JsonProperty("internet_connection", NullValueHandling = NullValueHandling.Ignore)]
    public bool InternetConnection { get; set; }
    /// <summary>
    /// Connection strength
    /// </summary>
    [JsonProperty("rssi")]
    public int Rssi { get; set; }
    /// <summary>
    /// SSID name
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
