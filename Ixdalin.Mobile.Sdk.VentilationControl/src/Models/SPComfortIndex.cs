/*
 * JSON model of comfort values by category, each a UnitValue. Three C# names differ from their
 * keys: Noise reads "sound", RelativeHumidity reads "rh" and Temperature reads "temp".
 */
namespace Ixdalin.Mobile.Sdk.VentilationControl.Models
{
    using Newtonsoft.Json;

    public class SpComfortIndex
    {
        [JsonProperty("general")]
        public UnitValue General { get; set; }

        [JsonProperty("co2")]
        public UnitValue Co2 { get; set; }

        [JsonProperty("dust")]
        public UnitValue Dust { get; set; }

        [JsonProperty("light")]
        public UnitValue Light { get; set; }

        [JsonProperty("sound")]
        public UnitValue Noise { get; set; }

        [JsonProperty("rh")]
        public UnitValue RelativeHumidity { get; set; }

        [JsonProperty("avoc")]
        public UnitValue Avoc { get; set; }

        [JsonProperty("temp")]
        public UnitValue Temperature { get; set; }


    }
}
