/*
 * AI tip message read from JSON, holding text, a URL, selectable options and a zone, with
 * enum-typed type and action.
 */
using Newtonsoft.Json;
using Ixdalin.Mobile.Sdk.IotData.Enums;
using System.Collections.Generic;

namespace Ixdalin.Mobile.Sdk.IotData.Models
{
    public class AiMessage
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        /// <summary>
        /// Neither enum has a converter attribute, so its JSON form follows the serializer settings
        /// in use.
        /// </summary>
        [JsonProperty("type")]
        public ServerTipTypeEnum Type { get; set; }

        [JsonProperty("action")]
        public ServerTipActionEnum Action { get; set; }

        [JsonProperty("url")]
        public string Url { get; set; }

        [JsonProperty("text")]
        public string Text { get; set; }

        /// <summary>
        /// Stays null when the options key is absent, since the property has no initializer.
        /// </summary>
        [JsonProperty("options")]
        public List<string> Options { get; set; }

        [JsonProperty("zone")]
        public string Zone { get; set; }

        public AiMessage()
        {
        }
    }
}
