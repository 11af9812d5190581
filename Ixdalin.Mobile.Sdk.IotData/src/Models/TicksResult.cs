/*
 * Holds the ticks for a parameter as SensorInfoStep items, read from the same ticks key that
 * TicksResponse reads into Ticks.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Ixdalin.Mobile.Sdk.IotData.Models
{
    public class TicksResult
    {
        [JsonProperty("parameter")]
        public string Parameter { get; set; }

        [JsonProperty("ticks")]
        public List<SensorInfoStep> SensorInfoSteps { get; set; }

        [JsonProperty("unit")]
        public string Unit { get; set; }
    }
}
