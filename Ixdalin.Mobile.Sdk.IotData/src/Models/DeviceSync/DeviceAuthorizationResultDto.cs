/*
 * Carries the GUID of the device returned in an authorization result.
 */
using Newtonsoft.Json;
using System;

namespace Ixdalin.Mobile.Sdk.IotData.Models.DeviceSync
{
    public class DeviceAuthorizationResultDto 
    {
        [JsonProperty("DeviceId")]
        public Guid DeviceId { get; set; }
    }
}
