/*
 * Extends HomeModelBase by reading device_type into the DeviceType enum; HomeModelString reads the
 * same key as text.
 */
using Newtonsoft.Json;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.IotData.Models.GraphData;

namespace Ixdalin.Mobile.Sdk.IotData.Models
{
    public class HomeModelEnum : HomeModelBase
    {
        [JsonProperty("device_type")]public DeviceType DeviceType { get; set; }
    }
}
