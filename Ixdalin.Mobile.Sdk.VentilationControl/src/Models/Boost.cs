namespace Ixdalin.Mobile.Sdk.VentilationControl.Models
{
    using Newtonsoft.Json;
    using Ixdalin.Mobile.Sdk.VentilationControl.Responses;

    /// <summary>
    /// Boost settings as read from and written to the room; unlike BoostResponse it also carries
    /// the stop flow switch.
    /// </summary>
    public class Boost
    {
        [JsonProperty("enable")]
        public bool Enable { get; set; }

        [JsonProperty("level")]
        public float Level { get; set; }

        [JsonProperty("timeout")]
        public int Timeout { get; set; }

        [JsonProperty("remaining")]
        public int Remaining { get; set; }

        [JsonProperty("default_level")]
        public float DefaultLevel { get; set; }

        [JsonProperty("default_timeout")]
        public int DefaultTimeout { get; set; }

        [JsonProperty("stop_flow_decision_control", NullValueHandling = NullValueHandling.Ignore)]
        public EnableResponse StopFlowDecisionControl { get; set; }
    }
}
