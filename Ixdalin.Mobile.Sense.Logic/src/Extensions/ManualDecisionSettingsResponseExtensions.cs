using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Responses;
using System.Collections.Generic;
using System.Linq;
using static Ixdalin.Mobile.Sense.Logic.Extensions.ObjectExtensions;

namespace Ixdalin.Mobile.Sense.Logic.Extensions
{
    public static class ManualDecisionSettingsResponseExtensions
    {
        #region "Public Methodes"
        /// <summary>
        /// Limits are matched by sensor. Extra limits in the new settings are ignored.
        /// </summary>
        public static bool ValuesEqual(this ManualDecisionSettingsResponse settings, ManualDecisionSettingsResponse newSettings)
        {
            switch (settings.CompareNull(newSettings))
            {
                case NullComparisonStateEnum.BOTH_NULL:
                    return true;
                case NullComparisonStateEnum.SINGLE_NULL:
                    return false;
            }

            bool limitsResult = true;
            foreach (var limit in settings.Limits)
            {
                // If the new settings have no limit for this sensor, newLimit is null and the
                // settings are not equal.
                var newLimit = newSettings.Limits.FirstOrDefault(x => x.Sensor == limit.Sensor);
                if (newLimit == null || limit.Low != newLimit.Low || limit.High != newLimit.High)
                {
                    limitsResult = false;
                }
            }

            return
                settings.Enable == newSettings.Enable &&
                limitsResult;
        }

        /// <summary>
        /// The default is one indoor air quality (ZoneAqi) limit, from a low of 800 to a high of 1200.
        /// </summary>
        public static List<ManualSensorResponse> GetDefaultLimits()
        {
            return new List<ManualSensorResponse>
                {
                    new ManualSensorResponse
                    {
                        Sensor = SensorType.ZoneAqi,
                        Low = 800,
                        High = 1200
                    }
                };
        }
        #endregion
    }
}
