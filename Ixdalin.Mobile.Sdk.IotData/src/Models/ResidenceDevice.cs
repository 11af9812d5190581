/*
 * Device as listed under a residence, with ids, product family, online state and component ids.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Ixdalin.Mobile.Sdk.IotData.Models
{
    public class ResidenceDevice
    {
        [JsonProperty("id")]
        public Guid Id { get; set; }

        [JsonProperty("serialNumber")]
        public string SerialNumber { get; set; }

        [JsonProperty("warrantyNumber")]
        public string WarrantyNumber { get; set; }

        /// <summary>
        /// Reads the productFamily key, where DeviceDto reads productFamilyName.
        /// </summary>
        [JsonProperty("productFamily")]
        public string ProductFamily { get; set; }

        [JsonProperty("productFamilySubType")]
        public string ProductFamilySubType { get; set; }

        [JsonProperty("lastSeen")]
        public string LastSeen { get; set; }

        /// <summary>
        /// Non-nullable, unlike DeviceDto.IsOnline, so a missing isOnline reads as false.
        /// </summary>
        [JsonProperty("isOnline")]
        public bool IsOnline { get; set; }

        [JsonProperty("hardwareUnitIds")]
        public IEnumerable<Guid> ComponentIds { get; set; }
    }
}
