/*
 * Time series for one component parameter, holding the abscis labels, the values and the axes
 * description.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Ixdalin.Mobile.Sdk.IotData.Models
{
    public class DataSeriesResponse
    {
        [JsonProperty("component_uri")]
        public string ComponentUri { get; set; }

        [JsonProperty("parameter")]
        public string Parameter { get; set; }

        [JsonProperty("abscis")]
        public List<string> Abscis { get; set; }

        /// <summary>
        /// Nullable entries let individual values arrive as JSON null.
        /// </summary>
        [JsonProperty("values")]
        public List<double?> Values { get; set; }

        [JsonProperty("axes")]
        public Axes Axes { get; set; }

        public DataSeriesResponse()
        {
        }
    }
}
