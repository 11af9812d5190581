/*
 * Describes one event at time abscis with type, zone, label and icon strings and an integer
 * priority.
 */
using Newtonsoft.Json;
using System;

namespace Ixdalin.Mobile.Sdk.IotData.Models
{
    public class HomeTrigger
    {
        [JsonProperty("abscis")]
        public DateTime Abscis { get; set; }
        [JsonProperty("type")]
        public string Type { get; set; }
        [JsonProperty("zone")]
        public string Zone { get; set; }
        [JsonProperty("label")]
        public string Label { get; set; }
        [JsonProperty("icon")]
        public string Icon { get; set; }
        /// <summary>
        /// Non-nullable, so a missing priority reads as 0 and a JSON null cannot convert.
        /// </summary>
        [JsonProperty("priority")]
        public int Priority { get; set; }
    }
}
