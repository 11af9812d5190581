namespace Ixdalin.Mobile.Sdk.VentilationControl.Requests
{
    using Newtonsoft.Json;

    /// <summary>
    /// Starts or stops a boost; Level and Timeout are only sent when given.
    /// </summary>
    public class BoostRequest
    {
        [JsonProperty("enable")]
        public bool Enable { get; set; }

        [JsonProperty("level", NullValueHandling = NullValueHandling.Ignore)]
        public float? Level { get; set; }

        [JsonProperty("timeout", NullValueHandling = NullValueHandling.Ignore)]
        public int? Timeout { get; set; }
    }
}
