/*
 * Holds one labelled series with its unit: abscis is a sequence of DateTime values and value a
 * sequence of floats in which JSON null entries stay null.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Ixdalin.Mobile.Sdk.IotData.Models
{
    public class HomeGraphData
    {
        [JsonProperty("label")]
        public string Label { get; set; }
        [JsonProperty("unit")]
        public string Unit { get; set; }
        [JsonProperty("abscis")]
        public IEnumerable<DateTime> Abscis { get; set; }
        [JsonProperty("value")]
        public IEnumerable<float?> Value { get; set; }
    }
}
