/*
 * Gathers graph data for one device: its DeviceType, an optional RoomType, per-sensor details with
 * time-stamped points, per-sensor SensorInfo, a DeviceZone and CurrentStatusData. Each
 * DeviceGraphDataPoint joins a DateTime with an optional float reading and a HomeTrigger, and each
 * DeviceGraphDataDetails adds a message and an optional SensorColorType.
 */
using Newtonsoft.Json;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.IotData.Enums;
using System.Collections.Generic;

namespace Ixdalin.Mobile.Sdk.IotData.Models
{
    public class DeviceGraphData
    {
        /// <summary>
        /// DeviceType and Data carry no JsonProperty, so their property names are used as the JSON
        /// keys.
        /// </summary>
        public DeviceType DeviceType { get; set; }
        /// <summary>
        /// Null values are left out when serializing, so these four optional parts are omitted from
        /// the JSON rather than written as null.
        /// </summary>
        [JsonProperty("RoomType",   NullValueHandling = NullValueHandling.Ignore)]
        public RoomType? RoomType { get; set; }
        /// <summary>
        /// Tuple element names are not kept at run time, so each entry serializes with Item1 and
        /// Item2 keys, not Key.
        /// </summary>
        public List<(SensorType Key, DeviceGraphDataDetails)> Data { get; set; }
        [JsonProperty("SensorInfo", NullValueHandling = NullValueHandling.Ignore)]
        public List<(SensorType Key, SensorInfo)> SensorInfo { get; set; }
        [JsonProperty("Zone",       NullValueHandling = NullValueHandling.Ignore)]
        public DeviceZone Zone { get; set; }
        [JsonProperty("CurrentStatusData",       NullValueHandling = NullValueHandling.Ignore)]
        public CurrentStatusData CurrentStatusData { get; set; }
    }

    public class DeviceGraphDataDetails
    {
        public List<DeviceGraphDataPoint> Values { get; set; }
        public string Message { get; set; }
        public SensorColorType? ColorType { get; set; }
    }

    public class DeviceGraphDataPoint
    {
        public System.DateTime DateTime { get; set; }
        /// <summary>
        /// Nullable, so a point can hold a time with no reading.
        /// </summary>
        public float? Value { get; set; }
        public HomeTrigger Event { get; set; }
    }
}
