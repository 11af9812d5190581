/*
 * Holds zone parameters: AP and profile strings and a non-nullable time, which reads as
 * DateTime.MinValue when absent.
 */
using Newtonsoft.Json;
using System;

namespace Ixdalin.Mobile.Sdk.IotData.Models
{
    public class Parameter
    {
        [JsonProperty("AP")]
        public string Ap { get; set; }

        [JsonProperty("profile")]
        public string Profile { get; set; }

        [JsonProperty("time")]
        public DateTime Time { get; set; }
    }
}
