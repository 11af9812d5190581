namespace Ixdalin.Mobile.Sdk.VentilationControl.Models
{
    using System.Collections.Generic;
    using Newtonsoft.Json;

    /// <summary>
    /// Manual decision settings as the unit stores them.
    /// </summary>
    public class ManualDecisionSettings
    {
        [JsonProperty("enable")]
        public bool Enable { get; set; }

        [JsonProperty("limits")]
        public List<ManualSensor> Limits { get; set; }
    }
}
