/*
 * Holds weekday graph data: a list of sensor names, a map from string key to WeekDayGraphSensor,
 * and a shared list of abscis DateTime values.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Ixdalin.Mobile.Sdk.IotData.Models
{
    public class WeekDayGraphModel
    {
        [JsonProperty("sensors")]
        public IEnumerable<string> Sensors { get; set; }
        [JsonProperty("sensor")]
        public Dictionary<string, WeekDayGraphSensor> Sensor { get; set; }
        /// <summary>
        /// One sequence of times at the model level, separate from the value list of each sensor.
        /// </summary>
        [JsonProperty("abscis")]
        public IEnumerable<DateTime> Abscis { get; set; }
    }

    /// <summary>
    /// One sensor series with icon, unit, float values and an Axes description.
    /// </summary>
    public class WeekDayGraphSensor
    {
        [JsonProperty("icon")]
        public string Icon { get; set; }

        [JsonProperty("unit")]
        public string Unit { get; set; }

        /// <summary>
        /// Entries may be null where the JSON holds null.
        /// </summary>
        [JsonProperty("value")]
        public List<float?> Value { get; set; }

        [JsonProperty("axes")]
        public Axes Axes { get; set; }
    }
}
