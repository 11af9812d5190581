using Newtonsoft.Json;

namespace Ixdalin.Mobile.Sdk.VentilationControl.Responses
{
  /// <summary>
  /// Wifi state repsonse
  /// </summary>
  public class WifiStateResponse
  {
    /// <summary>
    /// Wifi state conected or disconected
    /// </summary>
    [JsonProperty("state")]
    public string State { get; set; }
  }
}
