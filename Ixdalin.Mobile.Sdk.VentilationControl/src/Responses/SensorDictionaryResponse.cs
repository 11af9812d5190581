using System.Collections.Generic;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;

namespace Ixdalin.Mobile.Sdk.VentilationControl.Responses
{
  /// <summary>
  /// Sensor dictionary response
  /// </summary>
  public class SensorDictionaryResponse : Dictionary<string, BaseSensorResponse>
  {
  }
}
