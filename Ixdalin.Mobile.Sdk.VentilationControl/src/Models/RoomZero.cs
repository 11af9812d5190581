namespace Ixdalin.Mobile.Sdk.VentilationControl.Models
{
    using Newtonsoft.Json;

    /// <summary>
    /// The decision settings of room "0", the only room a unit has.
    /// </summary>
    public class RoomZero
    {
        [JsonProperty("0")]
        public GlobalRoomSettings Room { get; set; }
    }
}
