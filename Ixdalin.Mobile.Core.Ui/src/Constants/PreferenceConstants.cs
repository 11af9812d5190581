/*
 * Holds the key strings for stored app preferences: the overlay-shown flags, the current residence
 * and zone values, an iOS local network prompt flag, the installer flag and the last download
 * date.
 */
namespace Ixdalin.Mobile.Core.Ui.Constants
{
    internal static class PreferenceConstants
    {
        public static string HasShownConfigureComponentOverlay = "KEY_CONF_COMPONENT_OVERLAY_SHOWN";
        public static string HasShownScreenSaveActionOverlay = "KEY_CONF_SCREEN_SAVE_ACTION_OVERLAY_SHOWN";
        public static string CurrentResidenceZoneType = "KEY_CONF_CURRENT_RESIDENCE_ZONE_TYPE";
        public static string CurrentResidenceName = "KEY_CONF_CURRENT_RESIDENCE_NAME";
        public static string CurrentResidenceZoneName = "KEY_CONF_CURRENT_RESIDENCE_ZONE_NAME";
        public static string TriggerLocalNetworkPromptOniOS = "KEY_TRIGGER_LOCAL_NETWORK_PROMPT_ON_IOS";
        public static string IsInstallerAccount = "KEY_IS_INSTALLER";
        public static string LastDownloadDate = "KEY_LAST_DOWNLOAD_DATE";
    }
}
