/*
 * Extends HomeModelBase with device_type kept as a plain string, so any text value deserializes,
 * whether or not DeviceType names it.
 */
using Newtonsoft.Json;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.IotData.Models.GraphData;

namespace Ixdalin.Mobile.Sdk.IotData.Models
{
    public class HomeModelString : HomeModelBase
    {
        [JsonProperty("device_type")] public string DeviceType { get; set; }
    }
}
