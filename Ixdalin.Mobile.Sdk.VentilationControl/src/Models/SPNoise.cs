/*
 * JSON model of a current level together with its maximum and minimum, each a UnitValue.
 */
namespace Ixdalin.Mobile.Sdk.VentilationControl.Models
{
    using Newtonsoft.Json;

    public class SpNoise
    {
        [JsonProperty("maximum")]
        public UnitValue Maximum { get; set; }

        [JsonProperty("minimum")]
        public UnitValue Minimum { get; set; }

        [JsonProperty("level")]
        public UnitValue Level { get; set; }
    }
}
