using Newtonsoft.Json;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.IotData.Models;

namespace Ixdalin.Mobile.Sdk.IotData.Requests
{
    /// <summary>
    /// Same shape as DeviceMeasurementRequestBody, except MeasurementInfo is a
    /// SenseMeasurementInfo.
    /// </summary>
    public class SenseMeasurementRequestBody
    {
        /// <summary>
        /// A device
        /// </summary>
        [JsonProperty("device")]
        public DeviceMeasurement Device { get; set; }

        /// <summary>
        /// Information about the measurement
        /// </summary>
        [JsonProperty("measurementInfo")]
        public SenseMeasurementInfo MeasurementInfo { get; set; }

        /// <summary>
        /// Information about the customer
        /// </summary>
        [JsonProperty("customer")]
        public Customer Customer { get; set; }
    }
}
