/*
 * Languages for the API, each mapped to a region culture code in its Description attribute, for
 * example Dutch to nl-BE.
 */
using System.ComponentModel;

namespace Ixdalin.Mobile.Sense.Logic.Models.Configuration;

public enum ApiLanguageEnum
{
    [Description("en-US")] English,
    [Description("nl-BE")] Dutch,
    [Description("fr-BE")] French,
    [Description("de-DE")] German,
    [Description("ru-ru")] Russian
}
