/*
 * Feedback on an AI message, sent as JSON with snake_case keys; Id goes out under the message_id
 * key.
 */
using Newtonsoft.Json;
using Ixdalin.Mobile.Sdk.IotData.Enums;

namespace Ixdalin.Mobile.Sdk.IotData.Models
{
    public class AiFeedbackRequest
    {
        [JsonProperty("message_id")]
        public string Id { get; set; }

        [JsonProperty("action_type")]
        public string ActionType { get; set; }

        /// <summary>
        /// Value is an int here, so it is written as a JSON number; the legacy form carries it as a
        /// string.
        /// </summary>
        [JsonProperty("value")]
        public int Value { get; set; }

        [JsonProperty("device_type")]
        public string DeviceType { get; set; }

        [JsonProperty("serial")]
        public string Serial { get; set; }

        [JsonProperty("zone_id")]
        public string ZoneId { get; set; }

        [JsonProperty("unique_name")]
        public string UniqueName { get; set; }

        public AiFeedbackRequest()
        {
        }
    }
}
