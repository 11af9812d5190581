using Newtonsoft.Json;

namespace Ixdalin.Mobile.Sdk.VentilationControl.Responses
{
  /// <summary>
  /// Scan result response
  /// </summary>
  public class ScanResultResponse
  {
    /// <summary>
    /// SSID
    /// </summary>
    [JsonProperty("ssid")]
    public string Ssid { get; set; }
    /// <summary>
    /// Strength of signal in percentage  
    /// </summary>
    [JsonProperty("signal_strength")]
    public double SignalStrength { get; set; }
    /// <summary>
    /// Encryption
    /// </summary>
    [JsonProperty("security")]
    public string Security { get; set; }
    /// <summary>
    /// Channel
    /// </summary>
    [JsonProperty("channel")]
    public double Channel { get; set; }
  }
}
