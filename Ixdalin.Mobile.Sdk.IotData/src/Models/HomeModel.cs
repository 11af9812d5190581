/*
 * Describes one device and its zones for Newtonsoft.Json. The attributes map mixed snake_case and
 * camelCase JSON names onto properties, and zone data arrives in two separate shapes.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Ixdalin.Mobile.Sdk.Core.Models;

namespace Ixdalin.Mobile.Sdk.IotData.Models
{
    public class HomeModel
    {
        [JsonProperty("device_type")]
        public DeviceType DeviceType { get; set; }

        [JsonProperty("device_name")]
        public string DeviceName { get; set; }

        [JsonProperty("serial")]
        public string SerialNumber { get; set; }

        /// <summary>
        /// The singular "zone" field is a map of DeviceZone objects keyed by string. It binds
        /// independently of the "zones" list of names below.
        /// </summary>
        [JsonProperty("zone")]
        public Dictionary<string, DeviceZone> Zone { get; set; }

        [JsonProperty("zones")]
        public IEnumerable<string> Zones { get; set; }

        [JsonProperty("output")]
        public HomeOutput Output { get; set; }

        [JsonProperty("zoneViews")]
        public Dictionary<string, ZoneView> ZoneViews { get; set; }
    }
}
