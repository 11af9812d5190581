/*
 * Reports whether the components of the device with DeviceId can be discovered; a missing
 * Discoverable reads as false.
 */
using Newtonsoft.Json;
using System;

namespace Ixdalin.Mobile.Sdk.IotData.Models.DeviceSync
{
    public class CanDiscoverComponentsDto
    {
        [JsonProperty("DeviceId")]
        public Guid DeviceId { get; set; }
        [JsonProperty("Discoverable")]
        public bool Discoverable { get; set; }
    }
}
