/*
 * Query for recommended AI campaigns in which every field is optional: each property is nullable
 * and is left out of the JSON when null.
 */
using Newtonsoft.Json;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.IotData.Enums;
using System;

namespace Ixdalin.Mobile.Sdk.IotData.Models
{
    public class AiRecommendedCampaignRequest
    {
        /// <summary>
        /// This is a typed enum, unlike the string device_type in AiCampaignRequest.
        /// </summary>
        [JsonProperty("device_type", NullValueHandling = NullValueHandling.Ignore)]
        public DeviceType? DeviceType { get; set; }

        [JsonProperty("serial", NullValueHandling = NullValueHandling.Ignore)]
        public string Serial { get; set; }

        /// <summary>
        /// A null date drops the date key entirely instead of sending a default value.
        /// </summary>
        [JsonProperty("date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Date { get; set; }

        [JsonProperty("zone_id", NullValueHandling = NullValueHandling.Ignore)]
        public string ZoneId { get; set; }

        [JsonProperty("language", NullValueHandling = NullValueHandling.Ignore)]
        public string Language { get; set; }

        public AiRecommendedCampaignRequest() 
        {
        }
    }
}
