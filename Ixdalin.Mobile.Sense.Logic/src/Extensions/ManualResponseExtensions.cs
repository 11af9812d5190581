/*
 * Compares two ManualSensorResponse limits by value: null on both sides counts as equal, null on
 * one side as different, and otherwise the sensor type and its low and high bounds must all match.
 */
using Ixdalin.Mobile.Sdk.VentilationControl.Responses;
using static Ixdalin.Mobile.Sense.Logic.Extensions.ObjectExtensions;

namespace Ixdalin.Mobile.Sense.Logic.Extensions
{
    public static class ManualResponseExtensions
    {
        #region "Public Methodes"
        public static bool ValuesEqual(this ManualSensorResponse manualSensorResponse, ManualSensorResponse newManualSensorResponse)
        {
            switch (manualSensorResponse.CompareNull(newManualSensorResponse))
            {
                case NullComparisonStateEnum.BOTH_NULL:
                    return true;
                case NullComparisonStateEnum.SINGLE_NULL:
                    return false;
            }

            // Sensor is part of the match, so identical bounds on different sensors are not equal.
            return
                manualSensorResponse.Sensor == newManualSensorResponse.Sensor &&
                manualSensorResponse.Low == newManualSensorResponse.Low &&
                manualSensorResponse.High == newManualSensorResponse.High;
        }
        #endregion
    }
}
