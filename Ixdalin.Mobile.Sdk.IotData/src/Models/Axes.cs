/*
 * Describes a chart axis read from JSON: the y range, a title and subtitle, a plot name and a
 * sequence of Ticks bands.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Ixdalin.Mobile.Sdk.IotData.Models
{
    public class Axes
    {
        /// <summary>
        /// Non-nullable, so a missing ymin or ymax reads as 0.
        /// </summary>
        [JsonProperty("ymin")]
        public float YMin { get; set; }

        [JsonProperty("ymax")]
        public float YMax { get; set; }

        [JsonProperty("title")]
        public string Title { get; set; }

        [JsonProperty("subtitle")]
        public string SubTitle { get; set; }

        [JsonProperty("ticks")]
        public IEnumerable<Ticks> Ticks { get; set; }

        [JsonProperty("plotname")]
        public string PlotName { get; set; }
    }
}
