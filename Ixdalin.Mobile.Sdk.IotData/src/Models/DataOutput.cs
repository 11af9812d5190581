/*
 * Pairs the JSON AI_text string with an OutputMessage read from the message field.
 */
using Newtonsoft.Json;

namespace Ixdalin.Mobile.Sdk.IotData.Models
{
    public class DataOutput
    {
        [JsonProperty("AI_text")]
        public string AiText { get; set; }

        [JsonProperty("message")]
        public OutputMessage Message { get; set; }
    }
}
