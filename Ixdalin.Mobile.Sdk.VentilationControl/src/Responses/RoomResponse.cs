using Newtonsoft.Json;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;

namespace Ixdalin.Mobile.Sdk.VentilationControl.Responses
{
  /// <summary>
  /// This response gives back room type information about 
  /// the room (specified by the index) that the product has installed.
  /// </summary>
  public class RoomResponse
  {
    /// <summary>
    /// Room type
    /// </summary>
    [JsonProperty("0")]
    internal ConstellationRoom Room { get; set; }
  }
}
