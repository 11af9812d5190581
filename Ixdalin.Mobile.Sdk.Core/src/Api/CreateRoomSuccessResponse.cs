/*
 * Room creation response body: RoomId is read from the JSON field hardwareUnitGroupId, beside a
 * success flag and message.
 */
using System;
using Newtonsoft.Json;

namespace Ixdalin.Mobile.Sdk.Core.Api
{
    public class CreateRoomSuccessResponse
    {
        [JsonProperty("hardwareUnitGroupId")]
        public Guid RoomId { get; set; }
        
        [JsonProperty("success")]
        public bool Success { get; set; }
        
        [JsonProperty("message")]
        public string Message { get; set; }
    }
}
