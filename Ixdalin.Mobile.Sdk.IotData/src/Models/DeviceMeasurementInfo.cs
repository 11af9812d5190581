/*
 * Wrapper for one device measurement, holding a date string and its data block.
 */
using Newtonsoft.Json;
using Ixdalin.Mobile.Sdk.Core.Models;

namespace Ixdalin.Mobile.Sdk.IotData.Models
{
    public class DeviceMeasurementInfo
    {
        [JsonProperty("measurementDate")]
        public string MeasurementDate { get; set; }
        
        /// <summary>
        /// Notes and MeasurementInstruments carry JsonIgnore, so only measurementDate and data are
        /// read from or written to JSON.
        /// </summary>
        [JsonIgnore]
        [JsonProperty("notes")]
        public string Notes { get; set; }
        
        [JsonProperty("data")]
        public DeviceMeasurementData Data { get; set; }
        
        [JsonIgnore]
        [JsonProperty("measurementInstruments")]
        public DeviceMeasurementInstrument [] MeasurementInstruments { get; set; }

        public DeviceMeasurementInfo() 
        { 
        }
    }
}
