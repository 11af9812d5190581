/*
 * Defines two sensor weight constants, high at 1.0 and low at 0.0.
 */
using Ixdalin.Utility.DeviceSearch.Models;

namespace Ixdalin.Mobile.Sdk.VentilationControl
{
    public class Settings
    {
        public const double HighSensorWeight = 1.0;
        public const double LowSensorWeight = 0.0;
    }
}
