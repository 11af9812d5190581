/*
 * JSON model with a raw UnitValue and a concentration read from "concentration_eco2".
 */
namespace Ixdalin.Mobile.Sdk.VentilationControl.Models
{
    using Newtonsoft.Json;

    public class SpEco2
    {
        [JsonProperty("raw")]
        public UnitValue Raw { get; set; }

        [JsonProperty("concentration_eco2")]
        public UnitValue Concentration { get; set; }
    }
}
