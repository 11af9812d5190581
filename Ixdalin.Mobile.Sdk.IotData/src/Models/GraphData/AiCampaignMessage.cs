/*
 * Holds one AI campaign message: a type and an action, language, text, URL, a list of options and
 * a string id.
 */
using Newtonsoft.Json;
using Ixdalin.Mobile.Sdk.IotData.Enums;
using Ixdalin.Mobile.Sdk.IotData.Enums.Converters;
using System.Collections.Generic;

namespace Ixdalin.Mobile.Sdk.IotData.Models.GraphData
{
    public class AiCampaignMessage
    {
        /// <summary>
        /// Converted by ServerTipTypeEnumConverter rather than the default enum handling; Action
        /// below uses ServerTipActionEnumConverter the same way.
        /// </summary>
        [JsonProperty("message_type")]
        [JsonConverter(typeof(ServerTipTypeEnumConverter))]
        public ServerTipTypeEnum Type { get; set; }
        [JsonProperty("action")]
        [JsonConverter(typeof(ServerTipActionEnumConverter))]
        public ServerTipActionEnum Action { get; set; }
        /// <summary>
        /// Language, Text, Url and Options have no JsonProperty, so they bind by property name,
        /// which Newtonsoft matches case-insensitively when reading.
        /// </summary>
        public string Language { get; set; }
        public string Text { get; set; }
        public string Url { get; set; }
        public List<string> Options { get; set; }
        /// <summary>
        /// The JSON pooled_ai_message_id field becomes Id.
        /// </summary>
        [JsonProperty("pooled_ai_message_id")]
        public string Id { get; set; }
    }
}
