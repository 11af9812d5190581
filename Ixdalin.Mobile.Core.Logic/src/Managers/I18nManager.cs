/*
 * Translates keys into text for the chosen language, reading a JSON string table embedded in the
 * app's assembly. The language comes from memory, then from stored preferences, then from the
 * device culture if it matches an available language, else the first available one. The table is
 * loaded on the first translation and dropped when the language changes, so the next call reloads
 * it. With translations turned off every key renders as [key].
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Ixdalin.Mobile.Core.Logic.Constants;
using Microsoft.Maui.Storage;

namespace Ixdalin.Mobile.Core.Logic.Managers
{
    public class I18nManager : II18nManager
    {
        private readonly string[] _availableLanguages;
        private readonly Type     _appAssemblyType;
        private          string   _currentLanguage;
        private          JsonTextSource _textSource;

        public I18nManager(string[] availableLanguages, Type appAssemblyType)
        {
            _availableLanguages = availableLanguages;
            _appAssemblyType = appAssemblyType;
        }

        public string CurrentLanguage
        {
            get
            {
                if (!string.IsNullOrEmpty(_currentLanguage)) return _currentLanguage;
                // A stored language wins over the device culture and is not checked against the
                // available list.
                _currentLanguage = Preferences.Get(PreferenceConstants.CurrentLanguage, string.Empty);
                if (!string.IsNullOrEmpty(_currentLanguage)) return _currentLanguage;
                _currentLanguage = System.Globalization.CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
                // The culture name is kept only if it contains one of the available codes;
                // otherwise the first entry is used, which throws if the array is empty, and this
                // fallback is not written to preferences.
                if (!string.IsNullOrEmpty(_currentLanguage) && _availableLanguages.Any(_currentLanguage.Contains)) return _currentLanguage;
                _currentLanguage = _availableLanguages[0];
                return _currentLanguage;
            }
            set
            {
                // Assigning the current value skips the write and keeps the loaded table.
                if (_currentLanguage != value)
                {
                    _currentLanguage = value;
                    Preferences.Set(PreferenceConstants.CurrentLanguage, value);
                    _textSource = null;
                }
            }
        }

        public bool TranslationsEnabled
        {
            // Defaults to true when the key was never set.
            get => Preferences.Get(PreferenceConstants.TranslationsEnabled, true);
            set => Preferences.Set(PreferenceConstants.TranslationsEnabled, value);
        }

        /// <summary>
        /// Built on first use for CurrentLanguage; the setter clears it to force a reload.
        /// </summary>
        private JsonTextSource TextSource => _textSource ??= new JsonTextSource(CurrentLanguage, _appAssemblyType);


        public string Translate(string key)
        {
            if (!TranslationsEnabled) return "[" + key + "]";
            return TextSource.GetText(key);
        }

        private class JsonTextSource
        {
            private readonly Dictionary<string, string> _entries = new Dictionary<string, string>();

            public JsonTextSource(string language, Type appAssemblyType)
            {
                LoadStrings(language, appAssemblyType);
            }

            public string GetText(string key)
            {
                if (_entries.TryGetValue(key, out var value)) return value;
                // Missing keys show as [key], just as when translations are turned off.
                return "[" + key + "]";
            }

            private void LoadStrings(string language, Type appAssemblyType)
            {
                var rootAssembly = appAssemblyType.GetTypeInfo().Assembly;
                var assemblyName = rootAssembly.GetName().Name;

                var appStrings = LoadJsonFromEmbeddedResource(rootAssembly, assemblyName, language);
                // Copies the parsed pairs into the lookup table.
                foreach (var keyvalue in appStrings) _entries[keyvalue.Key] = keyvalue.Value;
            }

            private Dictionary<string, string> LoadJsonFromEmbeddedResource(System.Reflection.Assembly assembly,
                string                                                                                 assemblyName,
                string                                                                                 language)
            {
                // For an assembly named App and language de this is
                // App.Resources.Strings.strings-de.json, so the file must be embedded under
                // Resources/Strings.
                var resourcePath = $"{assemblyName}.Resources.Strings.strings-{language}.json";

                // A missing file throws here, during the first Translate call that builds the
                // table, not when the manager is created.
                using var resource = assembly.GetManifestResourceStream(resourcePath) ?? throw new InvalidOperationException($"{resourcePath} not found as embedded resource.");
                using var reader = new StreamReader(resource);
                return JsonConvert.DeserializeObject<Dictionary<string, string>>(reader.ReadToEnd());
            }
        }
    }
}
