/*
 * Defines the app's colours once, as static readonly fields parsed from hex strings when the class
 * is first used; being fields rather than constants, they are reachable from XAML and shared
 * across pages. Six-digit strings are opaque, while eight-digit ones carry an alpha byte first, as
 * Color.FromArgb reads them.
 */
using Microsoft.Maui.Graphics;

namespace Ixdalin.Mobile.Sense.Constants
{
    /// <summary>
    /// The app's palette, read by XAML through x:Static and by the controls that paint.
    /// </summary>
    public static class SenseColors
    {
        /// <summary>
        /// IxdalinBlue, MenuItemColor, StatusBarBackground and GradientBlueBottom hold equal but
        /// separate values, so changing one leaves the others as they are.
        /// </summary>
        public static readonly Color IxdalinBlue = Color.FromArgb("#00558C");
        /// <summary>
        /// Also RangeSlider's thumb colour when a thumb gives none.
        /// </summary>
        public static readonly Color BlueForeground = Color.FromArgb("#0072BC");
        public static readonly Color MenuItemColor = Color.FromArgb("#00558C");
        public static readonly Color Orange = Color.FromArgb("#F39200");
        /// <summary>
        /// Background of AlertCounterView's badge; GradientRedBottom shares this value.
        /// </summary>
        public static readonly Color ErrorTextRed = Color.FromArgb("#E30613");

        /// <summary>
        /// RangeSlider's default thumb label colour.
        /// </summary>
        public static readonly Color TextDarkGrey = Color.FromArgb("#494948");
        public static readonly Color TextLightGrey = Color.FromArgb("#8C8C8B");
        public static readonly Color TextUltraLightGrey = Color.FromArgb("#C6C6C5");
        public static readonly Color TextOnboardingGrey = Color.FromArgb("#6F6F6E");
        public static readonly Color LightGreyBackground = Color.FromArgb("#F4F4F4");
        public static readonly Color DividerForeground = Color.FromArgb("#E0E0E0");
        /// <summary>
        /// Partly see-through white: the leading B3 is the alpha, 179 of 255; TransparantBlackColor
        /// below uses 80, about half opacity.
        /// </summary>
        public static readonly Color TransparentWhite = Color.FromArgb("#B3FFFFFF");
        public static readonly Color TransparantBlackColor = Color.FromArgb("#80000000");
        public static readonly Color StatusBarBackground = Color.FromArgb("#00558C");
        public static readonly Color InactiveIndicatorColor = Color.FromArgb("#C6C6C5");
        public static readonly Color SearchBarBackground = Color.FromArgb("#EDEDED");
        public static readonly Color CityBackground = Color.FromArgb("#FFFFFF");

        /// <summary>
        /// Each gradient is a Top and Bottom pair, and the bottom colours repeat plain colours
        /// above, e.g. GradientOrangeBottom equals Orange.
        /// </summary>
        public static readonly Color GradientBlueTop = Color.FromArgb("#0072BC");
        public static readonly Color GradientBlueBottom = Color.FromArgb("#00558C");
        public static readonly Color GradientGreyTop = Color.FromArgb("#8C8C8B");
        public static readonly Color GradientGreyBottom = Color.FromArgb("#6F6F6E");
        public static readonly Color GradientOrangeTop = Color.FromArgb("#F7A600");
        public static readonly Color GradientOrangeBottom = Color.FromArgb("#F39200");
        public static readonly Color GradientRedTop = Color.FromArgb("#F0504A");
        public static readonly Color GradientRedBottom = Color.FromArgb("#E30613");

        public static readonly Color GroupedListBackgroundColor = Color.FromArgb("#F4F4F4");
        public static readonly Color GroupedListTopLineColor = Color.FromArgb("#E0E0E0");
        public static readonly Color GroupedListSeparatorColor = Color.FromArgb("#E0E0E0");
        public static readonly Color GroupedListGroupTitleColor = Color.FromArgb("#8C8C8B");
        public static readonly Color GroupedListButtonSubtitleColor = Color.FromArgb("#8C8C8B");
        public static readonly Color GroupedListDescriptionColor = Color.FromArgb("#8C8C8B");
        public static readonly Color SetupListDescriptionColor = Color.FromArgb("#6F6F6E");
        /// <summary>
        /// Shares its value with TextUltraLightGrey, InactiveIndicatorColor and
        /// GraphStepsDotsGreyColor.
        /// </summary>
        public static readonly Color SegmentedControlSeparatorColor = Color.FromArgb("#C6C6C5");

        /// <summary>
        /// Default colour of every RangeSlider segment that has no colour of its own.
        /// </summary>
        public static readonly Color HorizontalSliderLightGrey = Color.FromArgb("#E0E0E0");
        public static readonly Color GraphStepsDotsGreyColor = Color.FromArgb("#C6C6C5");
        /// <summary>
        /// The low alpha bytes (33 and 1A) make these faint overlays on whatever is drawn beneath.
        /// </summary>
        public static readonly Color ArcValueTrackBackground = Color.FromArgb("#33FFFFFF");
        public static readonly Color ArcValueTrackBackgroundShadow = Color.FromArgb("#1A000000");
        public static readonly Color ArcControlValueLimitLightGrey = Color.FromArgb("#E0E0E0");

        /// <summary>
        /// Tip backgrounds are white at rising opacity, alpha 26 then 40, while the error tip is
        /// fully opaque.
        /// </summary>
        public static readonly Color DashboardTipBackground = Color.FromArgb("#26FFFFFF");
        public static readonly Color DashboardTipAnswerBackground = Color.FromArgb("#40FFFFFF");
        public static readonly Color DashboardTipErrorBackground = Color.FromArgb("#FFFFFF");
    }
}
