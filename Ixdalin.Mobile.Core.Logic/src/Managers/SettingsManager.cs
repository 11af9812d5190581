/*
 * Reads and writes typed settings in the platform preferences store behind ISettingsManager.
 * Values persist between app starts, and reading a missing key returns the given default.
 * WalkthroughShown is a bool under a fixed key that defaults to false.
 */
using Ixdalin.Mobile.Core.Logic.Constants;
using Microsoft.Maui.Storage;
using Ixdalin.Mobile.Sdk.Core.Logging;

namespace Ixdalin.Mobile.Core.Logic.Managers
{
    public interface ISettingsManager
    {
        bool WalkthroughShown { get; set; }
        bool GetSettingValue(string key, bool defaultValue);
        string GetSettingValue(string key, string defaultValue);
        int GetSettingValue(string key, int defaultValue);
        T GetSettingValue<T>(string key, T defaultValue = default);
        void SetSettingValue(string key, bool value);
        void SetSettingValue(string key, string value);
        void SetSettingValue(string key, int value);
    }

    public class SettingsManager : ISettingsManager
    {
        public bool WalkthroughShown
        {
            get => Preferences.Get(PreferenceConstants.HasWalkthroughShown, false);
            set => Preferences.Set(PreferenceConstants.HasWalkthroughShown, value);
        }

        public bool GetSettingValue(string key, bool defaultValue)
        {
            return Preferences.Get(key, defaultValue);
        }

        public string GetSettingValue(string key, string defaultValue)
        {
            return Preferences.Get(key, defaultValue);
        }

        public int GetSettingValue(string key, int defaultValue)
        {
            return Preferences.Get(key, defaultValue);
        }

        /// <summary>
        /// The generic form goes through Preferences.Default, whose Get supports only the types the
        /// store can hold, so other types fail at run time.
        /// </summary>
        public T GetSettingValue<T>(string key, T defaultValue = default)
        {
            return Preferences.Default.Get(key, defaultValue);
        }

        public void SetSettingValue(string key, bool value)
        {
            // Each overload writes with its own type, so a key should be read back through the
            // overload of the same type.
            Preferences.Set(key, value);
        }

        public void SetSettingValue(string key, string value)
        {
            Preferences.Set(key, value);
        }

        public void SetSettingValue(string key, int value)
        {
            Preferences.Set(key, value);
        }
    }
}
