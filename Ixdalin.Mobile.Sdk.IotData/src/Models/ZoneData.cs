/*
 * Describes one zone of a device: device type, serial, a DeviceZone, sensor names, a DataOutput
 * and a map from string key to CurrentStatusSensor.
 */
using Newtonsoft.Json;
using Ixdalin.Mobile.Sdk.Core.Models;
using System.Collections.Generic;

namespace Ixdalin.Mobile.Sdk.IotData.Models
{
    public class ZoneData
    {
        /// <summary>
        /// Read into the DeviceType enum, as in HomeModelEnum, not as text.
        /// </summary>
        [JsonProperty("device_type")]
        public DeviceType DeviceType { get; set; }
        [JsonProperty("serial")]
        public string SerialNumber { get; set; }

        [JsonProperty("zone")]
        public DeviceZone Zone { get; set; }

        [JsonProperty("sensors")]
        public IEnumerable<string> Sensors { get; set; }

        [JsonProperty("output")]
        public DataOutput Output { get; set; }

        [JsonProperty("sensor")]
        public Dictionary<string, CurrentStatusSensor> Sensor { get; set; }
    }
}
