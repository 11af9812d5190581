/*
 * Request body for an AI campaign query, with each property mapped by Json.NET to a snake_case
 * key.
 */
using Newtonsoft.Json;
using System;
using Ixdalin.Mobile.Sdk.IotData.Enums;

namespace Ixdalin.Mobile.Sdk.IotData.Models
{
    public class AiCampaignRequest
    {
        /// <summary>
        /// The date is non-nullable, so it is always sent, as DateTime.MinValue if it was never
        /// set.
        /// </summary>
        [JsonProperty("date")]
        public DateTime Date { get; set; }

        [JsonProperty("device_type")]
        public string DeviceType { get; set; }

        [JsonProperty("serial")]
        public string Serial { get; set; }

        [JsonProperty("zone_id")]
        public string ZoneId { get; set; }

        [JsonProperty("zone")]
        public string Zone { get; set; }

        public AiCampaignRequest()
        {
        }
    }
}
