/*
 * Internal JSON shapes for a user's devices and folders. UserDeviceDetailedList and UserDeviceList
 * use the same deviceUserFolders and devices keys and differ only in whether devices are read as
 * DeviceDetailedDto or DeviceDto.
 */
using Newtonsoft.Json;

namespace Ixdalin.Mobile.Sdk.IotData.Models
{
    internal class UserDeviceDetailedList
    {
        [JsonProperty("deviceUserFolders")]
        public UserDeviceFolder[] DeviceUserFolders { get; set; }

        [JsonProperty("devices")] public DeviceDetailedDto[] Devices { get; set; }
    }

    /// <summary>
    /// A folder with string id, parentId and name; all three are kept as strings, not parsed as
    /// GUIDs.
    /// </summary>
    internal class UserDeviceFolder
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("parentId")]
        public string ParentId { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }
    }

    internal class UserDeviceList
    {
        [JsonProperty("deviceUserFolders")]
        public UserDeviceFolder[] DeviceUserFolders { get; set; }

        [JsonProperty("devices")] public DeviceDto[] Devices { get; set; }
    }
}
