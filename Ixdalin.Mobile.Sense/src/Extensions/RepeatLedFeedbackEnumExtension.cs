/*
 * Turns a repeat-LED-feedback setting into display text through the translation manager. Only the
 * time-interval case uses the time argument; when time is null, string.Format leaves that slot
 * empty.
 */
using Ixdalin.Mobile.Sense.Logic.Devices.Enums;

namespace Ixdalin.Mobile.Sense.Extensions;

public static class RepeatLedFeedbackEnumExtension
{
    /// <summary>
    /// Get translation value for RepeatLedFeedbackEnum
    /// </summary>
    /// <returns>translation value</returns>
    public static string GetTranslation(
        this RepeatLedFeedbackEnum repeatLedFeedback,
        Core.Logic.Managers.II18nManager i18nManager,
        int? time)
    {
        // Every value other than the two named ones is shown as always on.
        return repeatLedFeedback switch
        {
            RepeatLedFeedbackEnum.AlwaysOff => i18nManager.Translate(RepeatLedFeedbackEnumExtension.TxtRepeatLedFeedbackNoRepeating),
            RepeatLedFeedbackEnum.TimeInterval => string.Format(
                i18nManager.Translate(RepeatLedFeedbackEnumExtension.TxtRepeatLedFeedbackEveryMinutes), time),
            _ => i18nManager.Translate(RepeatLedFeedbackEnumExtension.TxtRepeatLedFeedbackAlwaysOn),
        };
    }

    public static string TxtRepeatLedFeedbackNoRepeating => "settings_visualisation_repeat_led_feedback_no_repeating";
    public static string TxtRepeatLedFeedbackAlwaysOn => "settings_visualisation_repeat_led_feedback_always_on";
    /// <summary>
    /// The translated text fills {0} with the minutes. If it has no {0}, the number is dropped; a
    /// higher index such as {1} makes string.Format throw.
    /// </summary>
    public static string TxtRepeatLedFeedbackEveryMinutes => "settings_visualisation_repeat_led_feedback_every_minutes";
}
