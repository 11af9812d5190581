using Newtonsoft.Json;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;

namespace Ixdalin.Mobile.Sdk.VentilationControl.Responses
{
  /// <summary>
  /// Client mode response
  /// </summary>
  public class ClientModeStatusResponse
  {
    /// <summary>
    /// Action status
    /// </summary>
    [JsonProperty("status")]
    public string Status { get; set; }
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
    /// <summary>
    /// Ixdalin ping report
    /// </summary>
    [JsonProperty("ping_ixdalin", NullValueHandling = NullValueHandling.Ignore)]
    public PingResponse PingIxdalin { get; set; }
    /// <summary>
    /// Google ping report
    /// </summary>
    [JsonProperty("ping_google", NullValueHandling = NullValueHandling.Ignore)]
    public PingResponse PingGoogle { get; set; }
    /// <summary>
    /// Indicates internet connection 
    /// </summary>
    [JsonProperty("internet_connection", NullValueHandling = NullValueHandling.Ignore)]
    public bool InternetConnection { get; set; }
    /// <summary>
    /// Connection strength 
    /// </summary>
    [JsonProperty("rssi", NullValueHandling = NullValueHandling.Ignore)]
    public int Rssi { get; set; }
    /// <summary>
    /// SSID signal strength evaluation
    /// </summary>
    [JsonProperty("signal_strength_evaluation", NullValueHandling = NullValueHandling.Ignore)]
    public string SignalEvaluation { get; set; }
  }
}
