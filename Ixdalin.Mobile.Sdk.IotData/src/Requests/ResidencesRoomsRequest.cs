using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Ixdalin.Mobile.Sdk.IotData.Requests
{
    #region Change Residence Methods

    /// <summary>
    /// Contains all necessary values to change a device residence
    /// </summary>
    internal class ChangeDeviceResidenceRequest
    {
        [JsonProperty("deviceId")]
        public Guid DeviceId { get; set; }

        [JsonProperty("residenceId")]
        public Guid ResidenceId { get; set; }
    }
    #endregion

    #region Create Residence Methods

    /// <summary>
    /// Contains all necessary values to create a new residence
    /// </summary>
    internal class CreateResidenceRequest
    {
        [JsonProperty("name")]
        public string Name { get; set; }
    }

    #endregion

    #region Create Room Methods

    /// <summary>
    /// Contains all necessary values to create a residence room
    /// </summary>
    internal class CreateResidenceRoomRequest
    {
        [JsonProperty("residenceId")]
        public Guid ResidenceId { get; set; }

        [JsonProperty("name")]
        public string RoomName { get; set; }

        [JsonProperty("type")]
        public string RoomType { get; set; }

        /// <summary>
        /// Sent as "hardwareUnitIds". A null list goes out as null.
        /// </summary>
        [JsonProperty("hardwareUnitIds")]
        public IEnumerable<Guid> ComponentIds { get; set; }
    }

    #endregion

    #region Update Residence Methods

    /// <summary>
    /// Contains all necessary values to update a residence
    /// </summary>
    internal class UpdateResidenceRequest
    {
        [JsonProperty("id")]
        public Guid Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }
    }

    #endregion

    #region Update Room Methods

    /// <summary>
    /// Contains all necessary values to update a residence room
    /// </summary>
    internal class UpdateResidenceRoomRequest : CreateResidenceRoomRequest
    {
        /// <summary>
        /// Inherits every create field and adds Id, so an update sends the full room, not only the
        /// changes.
        /// </summary>
        [JsonProperty("id")]
        public Guid Id { get; set; }
    }

    #endregion
}
