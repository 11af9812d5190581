/*
 * Base device record read from camelCase JSON and extended by DeviceDetailedDto; it declares no
 * constructor, so the implicit parameterless one is used.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Ixdalin.Mobile.Sdk.IotData.Models
{
    public class DeviceDto
    {
        /// <summary>
        /// Reads as Guid.Empty when the id key is absent.
        /// </summary>
        [JsonProperty("id")]
        public Guid Id { get; set; }

        [JsonProperty("serialNumber")]
        public string SerialNumber { get; set; }

        [JsonProperty("warrantyNumber")]
        public string WarrantyNumber { get; set; }

        [JsonProperty("productFamilyName")]
        public string ProductFamilyName { get; set; }

        [JsonProperty("productFamilySubType")]
        public string ProductFamilySubType { get; set; }

        [JsonProperty("productFamilyType")]
        public string ProductFamilyType { get; set; }

        /// <summary>
        /// Kept as the raw string that was sent, not parsed into a date.
        /// </summary>
        [JsonProperty("lastSeen")]
        public string LastSeen { get; set; }

        /// <summary>
        /// Nullable, so a missing isOnline stays null rather than becoming false.
        /// </summary>
        [JsonProperty("isOnline")]
        public bool? IsOnline { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("deviceApiKey")]
        public string DeviceApiKey { get; set; }

        /// <summary>
        /// Holds only component ids; DeviceDetailsDto carries the full component objects under
        /// hardwareUnits.
        /// </summary>
        [JsonProperty("hardwareUnitIds")]
        public IEnumerable<Guid> ComponentIds { get; set; }

        [JsonProperty("deviceUserFolderId")]
        public string DeviceUserFolderId { get; set; }

        [JsonProperty("information")]
        public string Information { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }
    }
}
