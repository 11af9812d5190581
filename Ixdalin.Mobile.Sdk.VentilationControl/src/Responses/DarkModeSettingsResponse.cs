using System.Collections.Generic;
using Newtonsoft.Json;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;

namespace Ixdalin.Mobile.Sdk.VentilationControl.Responses
{
  /// <summary>
  /// Response for Dark mode related settings
  /// </summary>
  public class DarkModeSettingsResponse
  {
    /// <summary>
    /// Whether the Dark mode is enabled or not
    /// </summary>
    [JsonProperty("enable")]
    [JsonRequired]
    public bool Enable { get; set; }

    /// <summary>
    /// dimming level for Dark Mode
    /// </summary>
    [JsonProperty("brightness")]
    [JsonRequired]
    public float Brightness { get; set; }

    /// <summary>
    /// Whether the LEDs are on or not.
    /// If in times of Dark Mode the LEDs were on, then LEDs will be switched off (and value will change).
    /// </summary>
    [JsonProperty("leds_enabled")]
    [JsonRequired]
    public bool LedsEnabled { get; set; }

    /// <summary>
    /// Dark mode dim level list for Monday
    /// </summary>
    [JsonProperty("monday")]
    [JsonRequired]
    public IEnumerable<DarkMode> Monday { get; set; }

    /// <summary>
    /// Dark mode dim level list for Tuesday
    /// </summary>
    [JsonProperty("tuesday")]
    [JsonRequired]
    public IEnumerable<DarkMode> Tuesday { get; set; }

    /// <summary>
    /// Dark mode dim level list for Wednesday
    /// </summary>
    [JsonProperty("wednesday")]
    [JsonRequired]
    public IEnumerable<DarkMode> Wednesday { get; set; }

    /// <summary>
    /// Dark mode dim level list for Thursday
    /// </summary>
    [JsonProperty("thursday")]
    [JsonRequired]
    public IEnumerable<DarkMode> Thursday { get; set; }

    /// <summary>
    /// Dark mode dim level list for Friday
    /// </summary>
    [JsonProperty("friday")]
    [JsonRequired]
    public IEnumerable<DarkMode> Friday { get; set; }

    /// <summary>
    /// Dark mode dim level list for Saturday
    /// </summary>
    [JsonProperty("saturday")]
    [JsonRequired]
    public IEnumerable<DarkMode> Saturday { get; set; }

    /// <summary>
    /// Dark mode dim level list for Sunday
    /// </summary>
    [JsonProperty("sunday")]
    [JsonRequired]
    public IEnumerable<DarkMode> Sunday { get; set; }

  }
}
