/*
 * Extends DeviceDto with firmware version and network infos, so one object carries the base device
 * keys plus these two.
 */
using Newtonsoft.Json;
using Ixdalin.Mobile.Sdk.Core.Models;
using System.Collections.Generic;

namespace Ixdalin.Mobile.Sdk.IotData.Models
{
    public class DeviceDetailedDto : DeviceDto
    {
        [JsonProperty("firmwareVersion")]
        public string FirmwareVersion { get; set; }

        [JsonProperty("deviceNetworkInfos")]
        public List<DeviceNetworkInfo> DeviceNetworkInfos { get; set; }

        public DeviceDetailedDto() 
        {
        }
    }
}
