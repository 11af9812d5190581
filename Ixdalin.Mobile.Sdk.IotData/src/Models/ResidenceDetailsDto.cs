/*
 * Extends ResidenceDto with its components, rooms and devices; the JSON hardwareUnits and groups
 * keys fill Components and Rooms.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Ixdalin.Mobile.Sdk.IotData.Models
{
    public class ResidenceDetailsDto : ResidenceDto
    {
        [JsonProperty("hardwareUnits")] public IEnumerable<ComponentDto> Components { get; set; }
        [JsonProperty("groups")] public IEnumerable<RoomDto> Rooms { get; set; }
        [JsonProperty("devices")] public IEnumerable<DeviceDto> Devices { get; set; }
    }
}
