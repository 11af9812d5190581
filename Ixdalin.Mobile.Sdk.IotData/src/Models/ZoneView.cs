/*
 * Describes a view of one zone: a DeviceZone, a list of sensor names, a map from string key to
 * CurrentStatusSensor and a DataOutput, in the same shape ZoneData uses for these fields.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Ixdalin.Mobile.Sdk.IotData.Models
{
    public class ZoneView
    {
        [JsonProperty("zone")]
        public DeviceZone Zone { get; set; }

        [JsonProperty("sensors")]
        public IEnumerable<string> Sensors { get; set; }

        [JsonProperty("sensor")]
        public Dictionary<string, CurrentStatusSensor> Sensor { get; set; }
        [JsonProperty("output")]
        public DataOutput Output { get; set; }
    }
}
