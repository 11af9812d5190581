/*
 * JSON model of particulate readings keyed by size band, each a UnitValue, plus a typical value.
 */
namespace Ixdalin.Mobile.Sdk.VentilationControl.Models
{
    using Newtonsoft.Json;

    public class SpDust
    {
        [JsonProperty("pm1_0")]
        public UnitValue Pm1_0 { get; set; }

        [JsonProperty("pm2_5")]
        public UnitValue Pm2_5 { get; set; }

        [JsonProperty("pm4_0")]
        public UnitValue Pm4_0 { get; set; }

        [JsonProperty("pm10")]
        public UnitValue Pm10 { get; set; }

        /// <summary>
        /// Keys ending in # get a Hashtag suffix in C#, since # cannot appear in an identifier.
        /// </summary>
        [JsonProperty("pm0_5#")]
        public UnitValue Pm0_5Hashtag { get; set; }

        [JsonProperty("pm1_0#")]
        public UnitValue Pm1_0Hashtag { get; set; }

        [JsonProperty("pm2_5#")]
        public UnitValue Pm2_5Hashtag { get; set; }

        [JsonProperty("pm4_0#")]
        public UnitValue Pm4_0Hashtag { get; set; }

        [JsonProperty("pm10#")]
        public UnitValue Pm10Hashtag { get; set; }

        [JsonProperty("typical")]
        public UnitValue Typical { get; set; }
    }
}
