/*
 * Lists the component ids found for one device; ComponentIds is a JSON array of GUIDs, and a
 * missing DeviceId leaves Guid.Empty.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Ixdalin.Mobile.Sdk.IotData.Models.DeviceSync
{
    public class ComponentsDiscoveryDto
    {
        [JsonProperty("DeviceId")]
        public Guid DeviceId { get; set; }
        [JsonProperty("ComponentIds")]
        public IEnumerable<Guid> ComponentIds { get; set; }
    }
}
