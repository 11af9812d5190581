namespace Ixdalin.Mobile.Sdk.VentilationControl.Requests
{
    using Newtonsoft.Json;
    using Ixdalin.Mobile.Sdk.VentilationControl.Models;

    /// <summary>
    /// Decision settings of a Waves unit to write; only the parts that are set are sent.
    /// </summary>
    public class WavesDecisionSettingsRequest
    {
        [JsonProperty("silent", NullValueHandling = NullValueHandling.Ignore)]
        public Silent Silent { get; set; }

        [JsonProperty("program", NullValueHandling = NullValueHandling.Ignore)]
        public Program Program { get; set; }

        [JsonProperty("minimum", NullValueHandling = NullValueHandling.Ignore)]
        public double? Minimum { get; set; }
    }
}
