/*
 * Status pair of a time and an AP value, both kept as raw strings with no date parsing.
 */
using Newtonsoft.Json;

namespace Ixdalin.Mobile.Sdk.IotData.Models
{
    public class DataStatus
    {
        [JsonProperty("time")]
        public string Time { get; set; }

        [JsonProperty("AP")]
        public string Ap { get; set; }

        public DataStatus()
        {
        }
    }
}
