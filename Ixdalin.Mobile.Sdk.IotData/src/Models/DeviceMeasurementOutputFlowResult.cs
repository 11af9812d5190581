/*
 * Per-room flow result with a room type and the concepted extraction; ExtractionMeasured carries
 * JsonIgnore and so is never read or written.
 */
using Newtonsoft.Json;

namespace Ixdalin.Mobile.Sdk.IotData.Models
{
    public class DeviceMeasurementOutputFlowResult
    {
        [JsonProperty("roomType")]
        public string RoomType { get; set; }
        
        [JsonProperty("extractionConcepted")]
        public double ExtractionConcepted { get; set; }
        
        [JsonIgnore]
        [JsonProperty("extractionMeasured")]
        public double ExtractionMeasured { get; set; }

        public DeviceMeasurementOutputFlowResult() 
        { 
        }
    }
}
