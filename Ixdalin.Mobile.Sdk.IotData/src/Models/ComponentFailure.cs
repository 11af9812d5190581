/*
 * Failure reported for a component, with its description, time, severity and error code.
 */
using Newtonsoft.Json;
using Ixdalin.Mobile.Sdk.Core.Models;
using System;

namespace Ixdalin.Mobile.Sdk.IotData.Models
{
    public class ComponentFailure
    {
        [JsonProperty("description")]
        public string Description { get; set; }

        /// <summary>
        /// DateTimeOffset keeps the offset that was sent with the time.
        /// </summary>
        [JsonProperty("time")]
        public DateTimeOffset Time { get; set; }

        [JsonProperty("severity")]
        public FailureSeverityEnum Severity { get; set; }

        /// <summary>
        /// Filled from the association_id key, not from a key named after the property.
        /// </summary>
        [JsonProperty("association_id")]
        public string MacAddress { get; set; }

        [JsonProperty("code")]
        public string ErrorCode { get; set; }

        public ComponentFailure() 
        { 
        }
    }
}
