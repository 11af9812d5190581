/*
 * Holds one UnitValue read from the JSON key "concentration".
 */
namespace Ixdalin.Mobile.Sdk.VentilationControl.Models
{
    using Newtonsoft.Json;

    public class SpCo2
    {
        [JsonProperty("concentration")]
        public UnitValue Co2 { get; set; }
    }
}
