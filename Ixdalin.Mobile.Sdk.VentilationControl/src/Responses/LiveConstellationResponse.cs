using Ixdalin.Mobile.Sdk.VentilationControl.Models;

namespace Ixdalin.Mobile.Sdk.VentilationControl.Responses
{
  /// <summary>
  /// Live constellation response
  /// </summary>
  public class LiveConstellationResponse
  {
    /// <summary>
    /// SPT sensor 0 command
    /// </summary>
    public ConstellationSensorTemperatureResponse ConstellationSensorTemperature { get; set; }
    /// <summary>
    /// SPRH sensor 0 command
    /// </summary>
    public ConstellationSensorRelativeHumidityResponse ConstellationSensorRelativeHumidity { get; set; }
    /// <summary>
    /// SPAVOC sensor 0 command
    /// </summary>
    public ConstellationSensorAvocResponse ConstellationSensorAvoc { get; set; }
    /// <summary>
    /// SPCO2 sensor 0 command
    /// </summary>
    public ConstellationSensorCo2Response ConstellationSensorCo2 { get; set; }
    /// <summary>
    /// Actuator 0 command
    /// </summary>
    public ConstellationActuator ConstellationActuator { get; set; }
    /// <summary>
    /// SPL sensor 0 command
    /// </summary>
    public ConstellationSensorLightResponse ConstellationSensorLight { get; set; }
    /// <summary>
    /// SPN sensor 0 command
    /// </summary>
    public ConstellationSensorNoiseResponse ConstellationSensorNoise { get; set; }
    /// <summary>
    /// SPD sensor 0 command
    /// </summary>
    public ConstellationSensorDustResponse ConstellationSensorDust { get; set; }
  }
}
