/*
 * Converts dark-mode settings between ESPDarkModeSettings, which holds times as DateTime, and
 * DarkModeSettings, which holds them as strings, and compares two ESPDarkModeSettings. Going to
 * strings writes each time as 24-hour HH:mm:ss text; going back parses the strings and keeps only
 * hour and minute, so seconds are lost on a round trip.
 */
using Ixdalin.Mobile.Sdk.VentilationControl.Models;
using Ixdalin.Mobile.Sense.Logic.Models.Sense;
using System;
using System.Globalization;
using static Ixdalin.Mobile.Sense.Logic.Extensions.ObjectExtensions;

namespace Ixdalin.Mobile.Sense.Logic.Extensions
{
    public static class ESPDarkModeSettingsExtensions
    {
        #region "Public methods"
        /// <summary>
        /// Maps between ESPDarkModeSettings to DarkModeSettings
        /// </summary>
        /// <returns></returns>
        public static DarkModeSettings ToDarkModeSettings(this ESPDarkModeSettings espSettings)
        {
            return new DarkModeSettings
            {
                Enable = espSettings.IsEnabled,
                Brightness = espSettings.Brightness,
                DarkTimeOff = espSettings.TimeOff.ToString("HH:mm:ss", CultureInfo.InvariantCulture),
                DarkTimeOn = espSettings.TimeOn.ToString("HH:mm:ss", CultureInfo.InvariantCulture)
            };
        }

        /// <summary>
        /// Maps DarkModeSettings to ESPDarkModeSettings.
        /// </summary>
        /// <returns></returns>
        public static ESPDarkModeSettings ToESPDarkModeSettings(this DarkModeSettings settings)
        {
            // The TryParse results are ignored: a string that does not parse leaves the time at
            // DateTime's default, so the mapped time becomes 00:00.
            DateTime.TryParse(settings.DarkTimeOff, out DateTime timeOff);
            DateTime.TryParse(settings.DarkTimeOn, out DateTime timeOn);
            ESPDarkModeSettings espModeSettings = new()
            {
                IsEnabled = settings.Enable,
                Brightness = settings.Brightness,
                TimeOff = new DateTime(new DateTime().AddHours(timeOff.Hour).AddMinutes(timeOff.Minute).Ticks),
                TimeOn = new DateTime(new DateTime().AddHours(timeOn.Hour).AddMinutes(timeOn.Minute).Ticks),
                DisplayTime = new DisplayTime() { Enable = true, Time = 0 }
            };

            return espModeSettings;
        }

        public static bool ValuesEqual(this ESPDarkModeSettings settings, ESPDarkModeSettings newSettings)
        {
            switch (settings.CompareNull(newSettings))
            {
                case NullComparisonStateEnum.BOTH_NULL:
                    return true;
                case NullComparisonStateEnum.SINGLE_NULL:
                    return false;
            }
            return
                settings.Brightness == newSettings.Brightness &&
                settings.IsEnabled == newSettings.IsEnabled &&
                settings.TimeOff == newSettings.TimeOff &&
                settings.TimeOn == newSettings.TimeOn;
        }
        #endregion
    }
}
