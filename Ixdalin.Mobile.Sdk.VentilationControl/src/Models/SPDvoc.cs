/*
 * JSON model of four UnitValue readings. Both concentration properties map to keys with a _dvoc
 * suffix, while the raw keys are plain.
 */
namespace Ixdalin.Mobile.Sdk.VentilationControl.Models
{
    using Newtonsoft.Json;

    public class SpDvoc
    {
        [JsonProperty("max_raw")]
        public UnitValue MaxRaw { get; set; }

        [JsonProperty("max_concentration_dvoc")]
        public UnitValue MaxConcentration { get; set; }

        [JsonProperty("raw")]
        public UnitValue Raw { get; set; }

        [JsonProperty("concentration_dvoc")]
        public UnitValue Concentration { get; set; }
    }
}
