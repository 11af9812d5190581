using Newtonsoft.Json;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;

namespace Ixdalin.Mobile.Sdk.VentilationControl.Responses
{
  /// <summary>
  /// Response for LED feedback settings
  /// </summary>
  public class LedFeedbackSettingsResponse
  {
    /// <summary>
    /// Display time in percentage
    /// Indicates how long the LED feedback will be visible after initial trigger
    /// </summary>
    [JsonProperty("display_time")]
    public DisplayTime DisplayTime { get; set; }

    /// <summary>
    /// Contains LED Ring brightness percentages, when actions taken (ex. booting, exiting the menu)
    /// </summary>
    [JsonProperty("led_ring")]
    [JsonRequired]
    public LedBrightness LedRing { get; set; }

    /// <summary>
    /// contains LED Icon brightness percentages, when actions taken (ex. booting, exiting the menu)
    /// </summary>
    [JsonProperty("icons")]
    [JsonRequired]
    public LedBrightness LedIcons { get; set; }
  }
}
