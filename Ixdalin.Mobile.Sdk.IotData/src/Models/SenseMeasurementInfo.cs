/*
 * Same wrapper shape as DeviceMeasurementInfo but with SenseMeasurementData; notes and instruments
 * carry JsonIgnore, so only measurementDate and data are mapped.
 */
using Newtonsoft.Json;

namespace Ixdalin.Mobile.Sdk.IotData.Models
{
    public class SenseMeasurementInfo
    {
        [JsonProperty("measurementDate")]
        public string MeasurementDate { get; set; }
        
        [JsonIgnore]
        [JsonProperty("notes")]
        public string Notes { get; set; }
        
        [JsonProperty("data")]
        public SenseMeasurementData Data { get; set; }
        
        [JsonIgnore]
        [JsonProperty("measurementInstruments")]
        public DeviceMeasurementInstrument[] MeasurementInstruments { get; set; }

        public SenseMeasurementInfo() 
        { 
        }
    }
}
