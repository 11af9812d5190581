namespace Ixdalin.Mobile.Sdk.VentilationControl.Requests
{
    using Newtonsoft.Json;
    using Ixdalin.Mobile.Sdk.VentilationControl.Responses;

    /// <summary>
    /// Room decision settings to write; only the members that are set are sent, so the others keep
    /// their value on the unit.
    /// </summary>
    public class GlobalRoomRequest
    {
        [JsonProperty("nominal", NullValueHandling = NullValueHandling.Ignore)]
        public double? Nominal { get; set; }

        [JsonProperty("minimum", NullValueHandling = NullValueHandling.Ignore)]
        public double? Minimum { get; set; }

        [JsonProperty("profile", NullValueHandling = NullValueHandling.Ignore)]
        public int? Profile { get; set; }

        [JsonProperty("type", NullValueHandling = NullValueHandling.Ignore)]
        public string Type { get; set; }

        [JsonProperty("stop_flow_decision_control", NullValueHandling = NullValueHandling.Ignore)]
        public EnableResponse StopFlowDecisionControl { get; set; }
    }
}
