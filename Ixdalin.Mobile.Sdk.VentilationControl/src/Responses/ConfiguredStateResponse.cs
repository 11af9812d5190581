using Newtonsoft.Json;
using Ixdalin.Mobile.Sdk.VentilationControl.Enums;

namespace Ixdalin.Mobile.Sdk.VentilationControl.Responses
{
  /// <summary>
  /// Configured state response
  /// </summary>
  public class ConfiguredStateResponse
  {
    /// <summary>
    /// Configured state
    /// </summary>
    [JsonProperty("state")]
    public HealthboxGoConfiguredStateEnum State { get; set; }
  }
}
