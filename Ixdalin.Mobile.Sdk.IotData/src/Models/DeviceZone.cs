/*
 * Describes a zone by name, RoomType and Parameter, with an optional time.
 */
using Newtonsoft.Json;
using Ixdalin.Mobile.Sdk.Core.Models;
using System;

namespace Ixdalin.Mobile.Sdk.IotData.Models
{
    public class DeviceZone
    {
        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("type")]
        public RoomType Type { get; set; }

        [JsonProperty("parameter")]
        public Parameter Parameter { get; set; }

        /// <summary>
        /// Null is skipped when serializing, so a zone without a time has no DateTime key in the
        /// JSON.
        /// </summary>
        [JsonProperty("DateTime", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? DateTime { get; set; }
    }
}
