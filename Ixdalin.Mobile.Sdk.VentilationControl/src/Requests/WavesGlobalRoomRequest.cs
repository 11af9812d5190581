/*
 * Mirrors GlobalRoomRequest key for key, except that the room type is a WavesRoomTypesEnum rather
 * than free text.
 */
namespace Ixdalin.Mobile.Sdk.VentilationControl.Requests
{
    using Newtonsoft.Json;
    using Ixdalin.Mobile.Sdk.VentilationControl.Responses;
    using Ixdalin.Mobile.Sdk.VentilationControl.Enums;

    /// <summary>
    /// Room decision settings of a Waves unit to write; only the members that are set are sent.
    /// </summary>
    public class WavesGlobalRoomRequest
    {
        /// <summary>
        /// Nullable so that an explicit zero is still sent; only null leaves the unit's nominal
        /// value untouched.
        /// </summary>
        [JsonProperty("nominal", NullValueHandling = NullValueHandling.Ignore)]
        public double? Nominal { get; set; }

        [JsonProperty("minimum", NullValueHandling = NullValueHandling.Ignore)]
        public double? Minimum { get; set; }

        [JsonProperty("profile", NullValueHandling = NullValueHandling.Ignore)]
        public int? Profile { get; set; }

        /// <summary>
        /// A non-nullable enum would always send its default member; null here leaves out the type
        /// key.
        /// </summary>
        [JsonProperty("type", NullValueHandling = NullValueHandling.Ignore)]
        public WavesRoomTypesEnum? Type { get; set; }

        [JsonProperty("stop_flow_decision_control", NullValueHandling = NullValueHandling.Ignore)]
        public EnableResponse StopFlowDecisionControl { get; set; }
    }
}
