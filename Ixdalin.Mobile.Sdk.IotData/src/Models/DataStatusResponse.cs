/*
 * Data status response that bundles metadata, a status and a flat parameter list, with each key
 * mapped to one nested object or list.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Ixdalin.Mobile.Sdk.IotData.Models
{
    public class DataStatusResponse
    {
        [JsonProperty("metadata")] public DataMetaData MetaData { get; set; }

        [JsonProperty("status")] public DataStatus Status { get; set; }

        [JsonProperty("parameters")] public List<DataParameters> Parameters { get; set; }

        public DataStatusResponse()
        {
        }
    }
}
