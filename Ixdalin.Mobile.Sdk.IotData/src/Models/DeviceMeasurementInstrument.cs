/*
 * Describes one measurement instrument; all five fields are strings, including the calibration
 * date, which is not parsed.
 */
using Newtonsoft.Json;

namespace Ixdalin.Mobile.Sdk.IotData.Models
{
    public class DeviceMeasurementInstrument
    {
        [JsonProperty("brand")]
        public string Brand { get; set; }
        
        [JsonProperty("type")]
        public string Type { get; set; }

        [JsonProperty("category")]
        public string Category { get; set; }

        [JsonProperty("lastCalibrationDate")]
        public string LastCalibrationDate { get; set; }

        [JsonProperty("id")]
        public string Id { get; set; }

        public DeviceMeasurementInstrument() 
        { 
        }
    }
}
