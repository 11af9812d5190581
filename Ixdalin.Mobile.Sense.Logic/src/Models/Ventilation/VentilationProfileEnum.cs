/*
 * Ventilation profiles with explicit values; Unknown is -1, so default(VentilationProfileEnum) is
 * Eco.
 */
namespace Ixdalin.Mobile.Sense.Logic.Models.Ventilation;

public enum VentilationProfileEnum
{
    Unknown = -1,
    Eco = 0,
    Health = 1,
    Intense = 2
}
