using Newtonsoft.Json;

namespace Ixdalin.Mobile.Sdk.IotData.Models
{
    /// <summary>
    /// Current reading of one sensor of a zone; "AP" stays a string here and is parsed into a
    /// SensorColorType by the data mapper.
    /// </summary>
    public class CurrentStatusSensor
    {
        [JsonProperty("icon")]
        public string Icon { get; set; }

        [JsonProperty("AP")]
        public string Ap { get; set; }

        [JsonProperty("AP_label")]
        public string ApLabel { get; set; }

        [JsonProperty("value")]
        public double? Value { get; set; }

        [JsonProperty("unit")]
        public string Unit { get; set; }

        [JsonProperty("title")]
        public string Title { get; set; }

        [JsonProperty("subtitle")]
        public string SubTitle { get; set; }
    }
}
