using Newtonsoft.Json;

namespace Ixdalin.Mobile.Sdk.VentilationControl.Responses
{
  /// <summary>
  /// Device stat response
  /// </summary>
  public class DeviceStateResponse
  {
    /// <summary>
    /// State of device
    /// </summary>
    [JsonProperty("device_state")]
    public string State { get; set; }
  }
}
