using Newtonsoft.Json;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;

namespace Ixdalin.Mobile.Sdk.VentilationControl.Responses
{
  /// <summary>
  /// Sense global room response
  /// </summary>
  public class SenseGlobalConstellationResponse
  {
    /// <summary>
    /// Indicate building type
    /// </summary>
    [JsonProperty("building_type")]
    public UnitValue BuildingType { get; set; }
    /// <summary>
    /// Indicate room type
    /// </summary>
    [JsonProperty("room_type")]
    public UnitValue RoomType { get; set; }
    /// <summary>
    /// Indicate room size
    /// </summary>
    [JsonProperty("room_size")]
    public UnitValueInt RoomSize { get; set; }
    /// <summary>
    /// Indicate whether there is occupation  
    /// </summary>
    [JsonProperty("occupation")]
    public UnitValueInt Occupation { get; set; }
    /// <summary>
    /// Indicate whether ventilation possible  
    /// </summary>
    [JsonProperty("ventilation_possible")]
    public UnitValue VentilationPossible { get; set; }
  }
}
