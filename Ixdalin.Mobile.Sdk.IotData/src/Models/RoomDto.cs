/*
 * Carries a room as JSON: its id, name, device, type and the ids of its hardware units, each bound
 * to a fixed Newtonsoft key.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Ixdalin.Mobile.Sdk.IotData.Models
{
    public class RoomDto
    {
        [JsonProperty("roomId")]
        public Guid Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("deviceId")]
        public Guid DeviceId { get; set; }

        [JsonProperty("type")]
        public string Type { get; set; }

        /// <summary>
        /// The wire key hardwareUnitIds binds to ComponentIds, so the C# name differs from the JSON
        /// name.
        /// </summary>
        [JsonProperty("hardwareUnitIds")]
        public IEnumerable<Guid> ComponentIds { get; set; }
    }
}
