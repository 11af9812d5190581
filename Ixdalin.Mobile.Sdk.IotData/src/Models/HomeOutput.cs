/*
 * Groups the output for a home: the AP and AI_text strings, one HomeGraphData series, a sequence
 * of HomeTrigger events and an OutputMessage.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Ixdalin.Mobile.Sdk.IotData.Models
{
    public class HomeOutput
    {
        [JsonProperty("AP")]
        public string Ap { get; set; }
        [JsonProperty("AI_text")]
        public string AiText { get; set; }
        [JsonProperty("graph")]
        public HomeGraphData Graph { get; set; }
        [JsonProperty("trigger")]
        public IEnumerable<HomeTrigger> Trigger { get; set; }
        [JsonProperty("message")]
        public OutputMessage Message { get; set; }
    }
}
