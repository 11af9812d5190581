/*
 * Compares two SensorWeight entries: both null match, one null does not, and otherwise the Sensor
 * and its Weight must both be equal.
 */
using Ixdalin.Mobile.Sdk.VentilationControl.Models.RedundantModel;
using static Ixdalin.Mobile.Sense.Logic.Extensions.ObjectExtensions;

namespace Ixdalin.Mobile.Sense.Logic.Extensions
{
    public static class SensorWeightExtensions
    {
        #region "Public Methodes"
        public static bool ValuesEqual(this SensorWeight SensorWeight, SensorWeight newSensorWeight)
        {
            switch (SensorWeight.CompareNull(newSensorWeight))
            {
                case NullComparisonStateEnum.BOTH_NULL:
                    return true;
                case NullComparisonStateEnum.SINGLE_NULL:
                    return false;
            }

            // The parameter named SensorWeight shares its type's name; inside the method the name
            // resolves to the parameter, so these reads are of the first argument.
            return
                SensorWeight.Sensor == newSensorWeight.Sensor &&
                SensorWeight.Weight == newSensorWeight.Weight;
        }
        #endregion
    }
}
