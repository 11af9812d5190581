/*
 * Supplies font family strings chosen once, by the static constructor, from DeviceInfo.Platform:
 * iOS gets bare font names, Android gets the file name plus a trailing '#'. On any other platform
 * the six fields stay null. EmbeddedResource holds bare names with no platform check.
 */
using Microsoft.Maui.Devices;

namespace Ixdalin.Mobile.Sense.Utils
{
    public static class Fonts
    {
        // on iOS you specify the font name.
        public static readonly string Bold;
        public static readonly string SemiBold;
        public static readonly string Regular;
        public static readonly string RegularItalic;
        public static readonly string Light;
        public static readonly string Icons;

        /// <summary>
        /// Not readonly and not set by the static constructor, so callers may change this size at
        /// runtime.
        /// </summary>
        public static double GroupedListDescriptionCellFontSize = 14;

        static Fonts()
        {
            // iOS
            if (DeviceInfo.Platform == DevicePlatform.iOS)
            {
                Icons = "SenseIcons";

                Regular = "SourceSansPro-Regular";
                RegularItalic = "SourceSansPro-Italic";
                Light = "SourceSansPro-Light";
                Bold = "SourceSansPro-Bold";
                SemiBold = "SourceSansPro-SemiBold";
            }
            // Android
            else if (DeviceInfo.Platform == DevicePlatform.Android)
            {
                Icons = "SenseIcons.ttf#";

                Regular = "SourceSansPro-Regular.ttf#";
                RegularItalic = "SourceSansPro-Italic.ttf#";
                Light = "SourceSansPro-Light.ttf#";
                Bold = "SourceSansPro-Bold.ttf#";
                SemiBold = "SourceSansPro-SemiBold.ttf#";
            }
        }

        /// <summary>
        /// Same bare names as the iOS branch for four families, with no Light or italic entry.
        /// </summary>
        public static class EmbeddedResource
        {
            public static readonly string Icons = "SenseIcons";

            public static readonly string SemiBold = "SourceSansPro-SemiBold";
            public static readonly string Bold = "SourceSansPro-Bold";
            public static readonly string Regular = "SourceSansPro-Regular";
        }
    }
}
