/*
 * Written as "enable" and a "limits" array, with one entry per sensor holding its low and high
 * bounds.
 */
namespace Ixdalin.Mobile.Sdk.VentilationControl.Requests
{
    using System.Collections.Generic;
    using Newtonsoft.Json;

    /// <summary>
    /// Manual decision settings to write.
    /// </summary>
    public class ManualDecisionSettingsRequest
    {
        [JsonProperty("enable")]
        public bool Enable { get; set; }

        [JsonProperty("limits")]
        public IEnumerable<ManualSensorRequest> Limits { get; set; }
    }
}
