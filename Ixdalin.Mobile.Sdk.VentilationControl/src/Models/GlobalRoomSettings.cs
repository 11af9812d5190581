/*
 * Maps the room's decision settings JSON. Flow values and profile sit at the top, while the boost,
 * stop flow, demand and sensor preset blocks reuse the response classes.
 */
namespace Ixdalin.Mobile.Sdk.VentilationControl.Models
{
    using System.Collections.Generic;
    using Newtonsoft.Json;
    using Ixdalin.Mobile.Sdk.VentilationControl.Responses;

    /// <summary>
    /// Decision settings of the room: type, nominal and minimum flow rate, profile, boost, stop
    /// flow and demand.
    /// </summary>
    public class GlobalRoomSettings
    {
        [JsonProperty("type")]
        public string Type { get; set; }

        [JsonProperty("nominal")]
        public double Nominal { get; set; }

        [JsonProperty("minimum")]
        public double Minimum { get; set; }

        [JsonProperty("profile")]
        public int Profile { get; set; }

        [JsonProperty("boost")]
        public BoostResponse Boost { get; set; }

        /// <summary>
        /// Stop flow and sensor presets are left out when null, but Boost and Demand keep their
        /// keys even when null. Here stop flow sits beside BoostResponse rather than inside it.
        /// </summary>
        [JsonProperty("stop_flow_decision_control", NullValueHandling = NullValueHandling.Ignore)]
        public EnableResponse StopFlowDecisionControl { get; set; }

        [JsonProperty("demand")]
        public DemandResponse Demand { get; set; }

        [JsonProperty("sensor_presets", NullValueHandling = NullValueHandling.Ignore)]
        public List<SensorPresetsResponse> SensorPresets { get; set; }
    }
}
