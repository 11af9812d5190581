/*
 * Compares two SilentSettings values and treats off and on times written with or without seconds
 * as the same; the enable flag and the reduction must match exactly.
 */
using Ixdalin.Mobile.Sdk.VentilationControl.Models;
using static Ixdalin.Mobile.Sense.Logic.Extensions.ObjectExtensions;

namespace Ixdalin.Mobile.Sense.Logic.Extensions
{
    public static class SilentSettingsExtensions
    {
        #region "Public Methodes"
        public static bool ValuesEqual(this SilentSettings originalSilentSettings, SilentSettings newSilentSettings)
        {
            switch (originalSilentSettings.CompareNull(newSilentSettings))
            {
                case NullComparisonStateEnum.BOTH_NULL:
                    return true;
                case NullComparisonStateEnum.SINGLE_NULL:
                    return false;
            }

            return
                originalSilentSettings.Enable == newSilentSettings.Enable &&
                originalSilentSettings.Reduction == newSilentSettings.Reduction &&
                NormalizeToFullFormat(originalSilentSettings.SilentTimeOff) == NormalizeToFullFormat(newSilentSettings.SilentTimeOff) &&
                NormalizeToFullFormat(originalSilentSettings.SilentTimeOn) == NormalizeToFullFormat(newSilentSettings.SilentTimeOn);
        }

        /// <summary>
        /// A five-character time such as "22:00" gets ":00" appended and becomes "22:00:00"; other
        /// lengths pass through unchanged, and a null time throws on Length.
        /// </summary>
        private static string NormalizeToFullFormat(string time)
        {
            if (time.Length == 5)
            {
                return $"{time}:00";
            }
            return time;
        }

        #endregion
    }
}
