/*
 * Response holding AI tip text from AI_text and an optional structured AiMessage.
 */
using Newtonsoft.Json;

namespace Ixdalin.Mobile.Sdk.IotData.Models
{
    public class DataAiTipsResponse
    {
        [JsonProperty("AI_text")]
        public string AiText { get; set; }

        [JsonProperty("message")] public AiMessage Message { get; set; }

        public DataAiTipsResponse()
        {
        }
    }
}
