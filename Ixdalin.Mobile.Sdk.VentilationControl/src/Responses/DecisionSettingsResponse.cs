/*
 * JSON model of decision settings: a cdd_version string, silent and program sections, a numeric
 * minimum and a room section. The "room" key deserializes into a RoomZero object.
 */
namespace Ixdalin.Mobile.Sdk.VentilationControl.Responses
{
    using Newtonsoft.Json;
    using Ixdalin.Mobile.Sdk.VentilationControl.Models;

    public class DecisionSettingsResponse
    {
        [JsonProperty("cdd_version")]
        public string CddVersion { get; set; }

        [JsonProperty("silent")]
        public Silent Silent { get; set; }

        [JsonProperty("program")]
        public Program Program { get; set; }

        [JsonProperty("minimum")]
        public double Minimum { get; set; }

        [JsonProperty("room")]
        public RoomZero Room { get; set; }
    }
}
