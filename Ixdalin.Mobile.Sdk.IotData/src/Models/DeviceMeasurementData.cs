/*
 * Flow and pressure results of a device measurement, of which only three properties take part in
 * JSON.
 */
using Newtonsoft.Json;
using Ixdalin.Mobile.Sdk.Core.Models;

namespace Ixdalin.Mobile.Sdk.IotData.Models
{
    public class DeviceMeasurementData
    {
        [JsonProperty("outputFlowResult")]
        public DeviceMeasurementOutputFlowResult OutputFlowResult { get; set; }

        [JsonProperty("totalConceptedRoomFlow")]
        public double TotalConceptedRoomFlow { get; set; }
        
        /// <summary>
        /// JsonIgnore makes Json.NET skip this property in both directions, so the exhaustPressure
        /// name is unused and the value stays 0 after reading.
        /// </summary>
        [JsonIgnore]
        [JsonProperty("exhaustPressure")]
        public double ExhaustPressure { get; set; }

        [JsonProperty("totalPressure")]
        public double TotalPressure { get; set; }

        /// <summary>
        /// This property is skipped in both directions, like ExhaustPressure.
        /// </summary>
        [JsonIgnore]
        [JsonProperty("voltageMeasured")]
        public double VoltageMeasured { get; set; }

        [JsonIgnore]
        [JsonProperty("cValue")]
        public string CValue { get; set; }

        public DeviceMeasurementData() 
        { 
        }
    }
}
