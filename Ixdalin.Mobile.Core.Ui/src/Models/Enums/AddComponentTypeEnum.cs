/*
 * Chooses between Home and Outdoor when a component is added.
 */
namespace Ixdalin.Mobile.Core.Ui.Models.Enums
{
    public enum AddComponentTypeEnum
    {
        Home,
        Outdoor
    }
}
