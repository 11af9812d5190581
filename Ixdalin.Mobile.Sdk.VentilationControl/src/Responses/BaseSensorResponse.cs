using JsonSubTypes;
using Newtonsoft.Json;

namespace Ixdalin.Mobile.Sdk.VentilationControl.Responses
{
  /// <summary>
  /// A sensor of the constellation. The "sensor_type" text decides which response type is read,
  /// so callers can cast an entry to the type that matches its SensorType; an unknown type stays
  /// a plain BaseSensorResponse.
  /// </summary>
  [JsonConverter(typeof(JsonSubtypes), "sensor_type")]
  [JsonSubtypes.KnownSubType(typeof(ConstellationSensorTemperatureResponse), "temp")]
  [JsonSubtypes.KnownSubType(typeof(ConstellationSensorRelativeHumidityResponse), "rh")]
  [JsonSubtypes.KnownSubType(typeof(ConstellationSensorCo2Response), "co2")]
  [JsonSubtypes.KnownSubType(typeof(ConstellationSensorAvocResponse), "avoc")]
  [JsonSubtypes.KnownSubType(typeof(ConstellationSensorPressureResponse), "press")]
  [JsonSubtypes.KnownSubType(typeof(ConstellationSensorLightResponse), "light")]
  [JsonSubtypes.KnownSubType(typeof(ConstellationSensorNoiseResponse), "sound")]
  [JsonSubtypes.KnownSubType(typeof(ConstellationSensorDustResponse), "dust")]
  [JsonSubtypes.KnownSubType(typeof(ConstellationSensorComfortIndexResponse), "comfort_idx")]
  [JsonSubtypes.KnownSubType(typeof(ConstellationSensorDecisionResponse), "decision")]
  [JsonSubtypes.KnownSubType(typeof(ConstellationSensorDvocResponse), "dvoc")]
  [JsonSubtypes.KnownSubType(typeof(ConstellationSensorEco2Response), "eco2")]
  [JsonSubtypes.KnownSubType(typeof(ConstellationSensorHeapInfoResponse), "heap_info")]
  public class BaseSensorResponse
  {
    /// <summary>
    /// Sensor type, e.g. "temp", "rh", "co2", "avoc", "light", "sound", "dust"
    /// </summary>
    [JsonProperty("sensor_type")]
    public string SensorType { get; set; }
    /// <summary>
    /// Sensor name
    /// </summary>
    [JsonProperty("name")]
    public string SensorName { get; set; }
    /// <summary>
    /// Indicates if sensor is active or not
    /// </summary>
    [JsonProperty("active")]
    public bool Active { get; set; }
  }
}
