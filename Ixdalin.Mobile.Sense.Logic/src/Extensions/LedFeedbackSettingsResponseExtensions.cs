/*
 * Compares two LedFeedbackSettingsResponse objects through the shared null check, then by the
 * display time's duration and enable flag and by the brightness of the LED ring and the LED icons.
 */
using Ixdalin.Mobile.Sdk.VentilationControl.Responses;
using static Ixdalin.Mobile.Sense.Logic.Extensions.ObjectExtensions;

namespace Ixdalin.Mobile.Sense.Logic.Extensions
{
    public static class LedFeedbackSettingsResponseExtensions
    {
        #region "Public Methodes"
        public static bool ValuesEqual(this LedFeedbackSettingsResponse ledFeedbackSettings, LedFeedbackSettingsResponse newLedFeedbackSettings)
        {
            switch (ledFeedbackSettings.CompareNull(newLedFeedbackSettings))
            {
                case NullComparisonStateEnum.BOTH_NULL:
                    return true;
                case NullComparisonStateEnum.SINGLE_NULL:
                    return false;
            }

            // Only the outer objects are null-checked, so DisplayTime, LedRing and LedIcons must
            // be non-null on both sides or the member access throws.
            return
                ledFeedbackSettings.DisplayTime.Time == newLedFeedbackSettings.DisplayTime.Time &&
                ledFeedbackSettings.DisplayTime.Enable == newLedFeedbackSettings.DisplayTime.Enable &&
                ledFeedbackSettings.LedRing.Brightness == newLedFeedbackSettings.LedRing.Brightness &&
                ledFeedbackSettings.LedIcons.Brightness == newLedFeedbackSettings.LedIcons.Brightness;
        }
        #endregion
    }
}
