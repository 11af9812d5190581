/*
 * Declares two directions, Left as 0 and Right as 1; the default is Left.
 */
namespace Ixdalin.Mobile.Sense.UI.Walkthrough;

public enum DirectionEnum
{
    Left,
    Right
}
