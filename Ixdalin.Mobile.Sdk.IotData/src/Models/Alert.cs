/*
 * Alert record as read from JSON, with an optional nested Meta object that holds its association
 * id.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Ixdalin.Mobile.Sdk.Core.Models;
using System;

namespace Ixdalin.Mobile.Sdk.IotData.Models
{
    public class Alert
    {
        [JsonProperty("user_id")]
        public string UserId { get; set; }

        [JsonProperty("alert_id")]
        public string AlertId { get; set; }

        [JsonProperty("alert_title")]
        public string Title { get; set; }

        [JsonProperty("alert_description")]
        public string Description { get; set; }

        /// <summary>
        /// StringEnumConverter writes the state as the enum member's name rather than a number, and
        /// accepts that name when reading.
        /// </summary>
        [JsonProperty("alert_view_status")]
        [JsonConverter(typeof(StringEnumConverter))]
        public AlertStateEnum State { get; set; }

        [JsonProperty("device_type")]
        public string DeviceType { get; set; }

        /// <summary>
        /// Serial, Timestamp and Metadata have no JsonProperty, so Json.NET matches them by
        /// property name, case-insensitively when reading.
        /// </summary>
        public string Serial { get; set; }

        public DateTime Timestamp { get; set; }

        public Meta Metadata { get; set; }

        public Alert() 
        { 
        }

        /// <summary>
        /// This is a nested type, referred to as Alert.Meta from outside the class.
        /// </summary>
        public class Meta
        {
            [JsonProperty("association_id")]
            public string AssociationId { get; set; }

            public Meta()
            {
            }
        }
    }
}
