namespace Ixdalin.Mobile.Sense.Models.Enums;

/// <summary>
/// The inline tags that translated texts may carry.
/// </summary>
public enum HtmlTagEnum
{
    Bold,
    Italic,
}
