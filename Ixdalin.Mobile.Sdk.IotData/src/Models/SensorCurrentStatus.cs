/*
 * Describes the current status of one sensor: icon, a SensorColorType, a label, an optional value,
 * unit, title and subtitle.
 */
using Newtonsoft.Json;
using Ixdalin.Mobile.Sdk.IotData.Enums;

namespace Ixdalin.Mobile.Sdk.IotData.Models
{
    public class SensorCurrentStatus
    {
        [JsonProperty("icon")]
        public string Icon { get; set; }
        /// <summary>
        /// The JSON AP field is read straight into SensorColorType, which is not nullable here,
        /// unlike in SensorInfoStep.
        /// </summary>
        [JsonProperty("AP")]
        public SensorColorType ColorType { get; set; }
        [JsonProperty("AP_label")]
        public string ApLabel { get; set; }
        /// <summary>
        /// Nullable, so a JSON null value stays null.
        /// </summary>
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
