/*
 * Internal wrapper that reads the rooms array of a JSON object into a sequence of RoomDto.
 */
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Ixdalin.Mobile.Sdk.IotData.Models
{
    internal class RoomsListDto
    {
        [JsonProperty("rooms")] public IEnumerable<RoomDto> Rooms { get; set; }
    }
}
