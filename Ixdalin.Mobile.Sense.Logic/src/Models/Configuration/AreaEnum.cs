/*
 * Area units a user may choose: square meters or square feet.
 */
namespace Ixdalin.Mobile.Sense.Logic.Models.Configuration;

public enum AreaEnum
{
    SquareMeters,
    SquareFeet
}
