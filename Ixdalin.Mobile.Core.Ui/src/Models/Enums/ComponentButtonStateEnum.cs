/*
 * Three states for a component button, from Normal through Warning to Error.
 */
namespace Ixdalin.Mobile.Core.Ui.Models.Enums;

public enum ComponentButtonStateEnum
{
    Normal,
    Warning,
    Error
}
