/*
 * Compares two ComfortIndexSettingsResponse objects: after the shared null check, the Default
 * values must match and the PreferredSensors sequences must hold equal elements in the same order,
 * with each pair checked by that element type's ValuesEqual.
 */
using Ixdalin.Mobile.Sdk.VentilationControl.Responses;
using System.Linq;
using static Ixdalin.Mobile.Sense.Logic.Extensions.ObjectExtensions;

namespace Ixdalin.Mobile.Sense.Logic.Extensions
{
    public static class ComfortIndexSettingsResponseExtensions
    {
        #region "Public Methodes"
        public static bool ValuesEqual(this ComfortIndexSettingsResponse comfortIndexSettings, ComfortIndexSettingsResponse newComfortIndexSettings)
        {
            switch (comfortIndexSettings.CompareNull(newComfortIndexSettings))
            {
                case NullComparisonStateEnum.BOTH_NULL:
                    return true;
                case NullComparisonStateEnum.SINGLE_NULL:
                    return false;
            }

            bool isDefaultEqual = comfortIndexSettings.Default == newComfortIndexSettings.Default;
            // Count() enumerates the sequence, and only the outer objects are null-checked, so
            // PreferredSensors must be non-null on both sides.
            bool isPreferredSensorsEqual = comfortIndexSettings.PreferredSensors.Count() == newComfortIndexSettings.PreferredSensors.Count();
            // Lists of different lengths are not equal; otherwise the loop compares sensors by
            // position.
            for (int i = 0; isPreferredSensorsEqual && i < comfortIndexSettings.PreferredSensors.Count(); i++)
            {
                // ToList rebuilds the list on every pass before indexing. Once a pair differs, the
                // flag turns false and the loop condition stops the loop; for example, [A,B]
                // against [A,C] is equal at i=0, differs at i=1 and returns false.
                var sensor = comfortIndexSettings.PreferredSensors.ToList()[i];
                var newSensor = newComfortIndexSettings.PreferredSensors.ToList()[i];
                var isEqual = sensor.ValuesEqual(newSensor);
                if (!isEqual)
                {
                    isPreferredSensorsEqual = false;
                }
            }
            bool result = isDefaultEqual && isPreferredSensorsEqual;

            return result;
        }
        #endregion
    }
}
