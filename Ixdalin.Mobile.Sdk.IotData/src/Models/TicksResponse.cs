/*
 * Wraps the ticks for a parameter: its name, a list of Ticks, a TickRange and a unit string.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Ixdalin.Mobile.Sdk.IotData.Models
{
    public class TicksResponse
    {
        [JsonProperty("parameter")]
        public string Parameter { get; set; }

        [JsonProperty("ticks")]
        public List<Ticks> Ticks { get; set; }

        [JsonProperty("range")]
        public TickRange Range { get; set; }
        [JsonProperty("unit")]
        public string Unit { get; set; }
    }
}
