/*
 * Keys under which values sit in the platform preferences store; I18nManager and SettingsManager
 * read and write with them, so renaming one loses any value already stored.
 */
namespace Ixdalin.Mobile.Core.Logic.Constants
{
    internal static class PreferenceConstants
    {
        public static readonly string CurrentLanguage                   = "KEY_LANGUAGE";
        public static readonly string HasWalkthroughShown               = "KEY_WALKTHROUGH_SHOWN";
        public static readonly string HasShownConfigureComponentOverlay = "KEY_CONF_COMPONENT_OVERLAY_SHOWN";
        public static readonly string TranslationsEnabled               = "KEY_TRANSLATIONS_ENABLED";
    }
}
