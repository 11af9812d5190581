/*
 * Contract for choosing the UI language and translating text keys.
 */
namespace Ixdalin.Mobile.Core.Logic.Managers
{
    public interface II18nManager
    {
        string CurrentLanguage { set; get; }
        bool TranslationsEnabled { set; get; }
        string Translate(string key);
    }
}
