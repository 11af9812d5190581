/*
 * Shared shape for a numeric value paired with its unit label.
 */
namespace Ixdalin.Mobile.Sense.Logic.Models.Units
{
    public interface CustomUnit
    {
        double Value { get; }
        string Unit { get; }
    }
}
