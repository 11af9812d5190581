using Newtonsoft.Json;

namespace Ixdalin.Mobile.Sdk.IotData.Models
{
    /// <summary>
    /// Metadata of a status response; the icon becomes the device icon of the current status.
    /// </summary>
    public class DataMetaData
    {
        [JsonProperty("icon")]
        public string Icon { get; set; }
    }
}
