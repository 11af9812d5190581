/*
 * Older shape of AI feedback, with the same keys as AiFeedbackRequest except unique_name.
 */
using Newtonsoft.Json;
using Ixdalin.Mobile.Sdk.IotData.Enums;

namespace Ixdalin.Mobile.Sdk.IotData.Models
{
    public class AiFeedbackRequestLegacy
    {
        [JsonProperty("message_id")]
        public string Id { get; set; }

        [JsonProperty("action_type")]
        public string ActionType { get; set; }

        /// <summary>
        /// Value is a string here, so it is written as JSON text, or as null when unset, rather
        /// than as a number.
        /// </summary>
        [JsonProperty("value")]
        public string Value { get; set; }

        [JsonProperty("device_type")]
        public string DeviceType { get; set; }

        [JsonProperty("serial")]
        public string Serial { get; set; }

        [JsonProperty("zone_id")]
        public string ZoneId { get; set; }

        public AiFeedbackRequestLegacy()
        {
        }
    }
}
