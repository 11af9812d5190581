/*
 * Current data status, with its parameters keyed by sensor type and a device icon name.
 */
using Newtonsoft.Json;
using Ixdalin.Mobile.Sdk.Core.Models;
using System.Collections.Generic;

namespace Ixdalin.Mobile.Sdk.IotData.Models
{
    public class CurrentDataStatus
    {
        [JsonProperty("status")]
        public DataStatus Status { get; set; }

        /// <summary>
        /// Json.NET writes each KeyValuePair as an object with Key and Value members, not as a
        /// dictionary entry.
        /// </summary>
        [JsonProperty("parameters")]
        public List<KeyValuePair<SensorType, DataParameters>> Parameters { get; set; }

        [JsonProperty("device_icon")]
        public string DeviceIcon { get; set; }

        public CurrentDataStatus()
        {
        }
    }
}
