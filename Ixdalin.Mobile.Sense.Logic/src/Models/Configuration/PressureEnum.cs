/*
 * Pressure units a user may choose: pascal or water column.
 */
namespace Ixdalin.Mobile.Sense.Logic.Models.Configuration;

public enum PressureEnum
{
    Pascal,
    WaterColumn
}
