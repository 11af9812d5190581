/*
 * Sensor measurement input: sensor types, room and building type, zone size, occupation and
 * questions given as string pairs.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Ixdalin.Mobile.Sdk.Core.Models;
using System.Collections.Generic;

namespace Ixdalin.Mobile.Sdk.IotData.Models
{
    public class SenseMeasurementData
    {
        [JsonProperty("sensorTypes", NullValueHandling = NullValueHandling.Ignore)]
        public IEnumerable<string> SensorTypes { get; set; }

        [JsonProperty("roomType")]
        public RoomType RoomType { get; set; }

        /// <summary>
        /// StringEnumConverter sends the building type as its member name, while RoomType above has
        /// no converter attribute.
        /// </summary>
        [JsonProperty("buildingType", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(StringEnumConverter))]
        public BuildingType BuildingType { get; set; }

        /// <summary>
        /// Value types are never null, so zoneSize and occupation are always written, as 0 when
        /// unset, despite the null-handling setting.
        /// </summary>
        [JsonProperty("zoneSize", NullValueHandling = NullValueHandling.Ignore)]
        public int ZoneSize { get; set; }

        [JsonProperty("occupation", NullValueHandling = NullValueHandling.Ignore)]
        public int Occupation { get; set; }

        /// <summary>
        /// Each pair is written as an object with Key and Value members.
        /// </summary>
        [JsonProperty("questions", NullValueHandling = NullValueHandling.Ignore)]
        public IEnumerable<KeyValuePair<string, string>> Questions { get; set; }

        public SenseMeasurementData() 
        { 
        }
    }
}
