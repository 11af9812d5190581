using Newtonsoft.Json;

namespace Ixdalin.Mobile.Sdk.IotData.Models
{
    /// <summary>
    /// One parameter of a status response: the display fields of CurrentDataParameters plus the
    /// backend name that tells which sensor it belongs to.
    /// </summary>
    public class DataParameters : CurrentDataParameters
    {
        [JsonProperty("name")]
        public string Name { get; set; }
    }
}
