/*
 * JSON model of a lux reading and two further UnitValues under the keys c0 and c1.
 */
namespace Ixdalin.Mobile.Sdk.VentilationControl.Models
{
    using Newtonsoft.Json;

    public class SpLight
    {
        [JsonProperty("lux")]
        public UnitValue Lux { get; set; }

        [JsonProperty("c0")]
        public UnitValue C0 { get; set; }

        [JsonProperty("c1")]
        public UnitValue C1 { get; set; }
    }
}
