/*
 * Describes one message with id, type, text, an action, a zone, a URL and a list of options.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Ixdalin.Mobile.Sdk.IotData.Models
{
    public class OutputMessage
    {
        [JsonProperty("id")]
        public string Id { get; set; }
        [JsonProperty("type")]
        public string Type { get; set; }

        [JsonProperty("text")]
        public string Text { get; set; }

        /// <summary>
        /// No converter is named on this property, unlike the tip enums in AiCampaignMessage.
        /// </summary>
        [JsonProperty("action")]
        public OutputMessageActionEnum Action { get; set; }

        [JsonProperty("zone")]
        public string Zone { get; set; }

        [JsonProperty("url")]
        public string Url { get; set; }

        [JsonProperty("options")]
        public IEnumerable<string> Options { get; set; }
    }
}
