using Ixdalin.Mobile.Sdk.VentilationControl.Models;

namespace Ixdalin.Mobile.Sdk.VentilationControl.Responses
{
  /// <summary>
  /// Response for constellaiton sensor parameter
  /// </summary>
  public class ConstellationSensorParameterResponse
  {
    /// <summary>
    /// Sensor type
    /// </summary>
    public string SensorType { get; set; }
    /// <summary>
    /// Sensor value
    /// </summary>
    public UnitValue SensorUnitValue { get; set; }
  }
}
