/*
 * Holds the fields shared by HomeModelEnum and HomeModelString: device name, serial, zones, zone
 * views and a HomeOutput; the two subclasses differ only in how device_type is read.
 */
using Newtonsoft.Json;
using Ixdalin.Mobile.Sdk.Core.Models;
using System.Collections.Generic;

namespace Ixdalin.Mobile.Sdk.IotData.Models.GraphData
{
    public class HomeModelBase
    {
        [JsonProperty("device_name")] public string DeviceName { get; set; }
        [JsonProperty("serial")] public string SerialNumber { get; set; }
        /// <summary>
        /// Maps a string key to a DeviceZone; Zones below is a separate list read on its own.
        /// </summary>
        [JsonProperty("zone")] public Dictionary<string, DeviceZone> Zone { get; set; }
        [JsonProperty("zones")] public IEnumerable<string> Zones { get; set; }
        [JsonProperty("output")] public HomeOutput Output { get; set; }
        [JsonProperty("zoneViews")] public Dictionary<string, ZoneView> ZoneViews { get; set; }
    }
}
