using Newtonsoft.Json;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.IotData.Models;

namespace Ixdalin.Mobile.Sdk.IotData.Requests
{
    /// <summary>
    /// Body for a measurement report. It is carried inside AddMeasurementWavesRequest under the
    /// "deviceMeasurement" key.
    /// </summary>
    public class DeviceMeasurementRequestBody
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
        public DeviceMeasurementInfo MeasurementInfo { get; set; }

        /// <summary>
        /// Information about the customer
        /// </summary>
        [JsonProperty("customer")]
        public Customer Customer { get; set; }
    }
}
