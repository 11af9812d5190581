/*
 * Wraps a DeviceMeasurementRequestBody so that Newtonsoft.Json writes it under the
 * "deviceMeasurement" key.
 */
using Newtonsoft.Json;

namespace Ixdalin.Mobile.Sdk.IotData.Requests
{
    internal class AddMeasurementWavesRequest
    {
        /// <summary>
        /// The device measurement
        /// </summary>
        [JsonProperty("deviceMeasurement")]
        public DeviceMeasurementRequestBody DeviceMeasurement { get; set; }
    }
}
