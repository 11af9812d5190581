/*
 * One display parameter of current data: title, subtitle, icon, an integer value and an AP label
 * and value pair.
 */
using Newtonsoft.Json;

namespace Ixdalin.Mobile.Sdk.IotData.Models
{
    public class CurrentDataParameters
    {
        [JsonProperty("title")]
        public string Title { get; set; }

        [JsonProperty("subtitle")]
        public string Subtitle { get; set; }

        [JsonProperty("icon")]
        public string Icon { get; set; }

        [JsonProperty("value")]
        public int Value { get; set; }

        /// <summary>
        /// The keys AP_label and AP are upper-case, unlike the other keys in this class.
        /// </summary>
        [JsonProperty("AP_label")]
        public string ApLabel { get; set; }

        [JsonProperty("AP")]
        public string Ap { get; set; }

        public CurrentDataParameters()
        {
        }
    }
}
