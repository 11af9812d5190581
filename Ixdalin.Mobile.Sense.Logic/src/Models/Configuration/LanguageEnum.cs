/*
 * App languages with two-letter codes in Description attributes, without the region that
 * ApiLanguageEnum adds.
 */
using System.ComponentModel;

namespace Ixdalin.Mobile.Sense.Logic.Models.Configuration;

public enum LanguageEnum
{
    [Description("en")] English,
    [Description("nl")] Dutch,
    [Description("fr")] French,
    [Description("de")] German,
    [Description("ru")] Russian
}
