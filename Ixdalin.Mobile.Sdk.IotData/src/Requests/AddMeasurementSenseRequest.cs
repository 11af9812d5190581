/*
 * Wraps a SenseMeasurementRequestBody so that Newtonsoft.Json writes it under the
 * "deviceMeasurement" key.
 */
using Newtonsoft.Json;

namespace Ixdalin.Mobile.Sdk.IotData.Requests
{
    internal class AddMeasurementSenseRequest
    {
        /// <summary>
        /// The device measurement
        /// </summary>
        [JsonProperty("deviceMeasurement")]
        public SenseMeasurementRequestBody DeviceMeasurement { get; set; }
    }
}
