/*
 * Carries current sensor status as a list of sensor names and a map from string key to
 * CurrentStatusSensor, each read from its own JSON field.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Ixdalin.Mobile.Sdk.IotData.Models
{
    public class CurrentStatusData
    {
        [JsonProperty("sensors")]
        public IEnumerable<string> Sensors { get; set; }
        [JsonProperty("sensor")]
        public Dictionary<string,CurrentStatusSensor> Sensor { get; set; }
    }
}
