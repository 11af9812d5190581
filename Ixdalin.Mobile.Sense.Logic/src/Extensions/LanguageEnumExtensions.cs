/*
 * Finds the first ApiLanguageEnum description that contains the given language string and returns
 * that description, or null when none contains it.
 */
using Ixdalin.Mobile.Sense.Logic.Models.Configuration;
using Ixdalin.Mobile.Sdk.Core.Models;
using System;
using System.Linq;

namespace Ixdalin.Mobile.Sense.Logic.Extensions
{
    public static class LanguageEnumExtensions
    {
        public static string GetApiLanguage(this string language)
        {
            return Enum.GetValues(typeof(ApiLanguageEnum)).Cast<ApiLanguageEnum>().Select(x => x.GetDescription()).FirstOrDefault(x => x.Contains(language));
        }
    }
}
