/*
 * Internal, fuller device view built on DeviceDetailedDto, adding ownership and rental flags, an
 * address, a residence and full component objects.
 */
using Newtonsoft.Json;
using Ixdalin.Mobile.Sdk.Core.Models;
using System.Collections.Generic;

namespace Ixdalin.Mobile.Sdk.IotData.Models
{
    internal class DeviceDetailsDto : DeviceDetailedDto
    {
        /// <summary>
        /// These bools are non-nullable, so they read as false when their keys are missing.
        /// </summary>
        [JsonProperty("currentUserHasOwnerRole")]
        public bool IsOwner { get; set; }

        [JsonProperty("isRented")]
        public bool IsRented { get; set; }

        [JsonProperty("rentersCanControl")]
        public bool RentersCanControl { get; set; }

        [JsonProperty("address")]
        public Address Address { get; set; }

        [JsonProperty("residence")]
        public Residence Residence { get; set; }

        /// <summary>
        /// hardwareUnits holds whole component objects, while the inherited ComponentIds property
        /// reads hardwareUnitIds.
        /// </summary>
        [JsonProperty("hardwareUnits")]
        public List<ComponentDto> Components { get; set; }
    }
}
