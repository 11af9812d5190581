using Ixdalin.Mobile.Sense.Logic.Constants;

namespace Ixdalin.Mobile.Sense.Logic.Models.Units.Pressure
{
    /// <summary>
    /// Pressure as water column, converted from pascal with UnitConversionConstants.PascalToWaterColumn.
    /// </summary>
    public class WaterColumn : BaseUnit
    {
        public WaterColumn(double value) : base(value)
        {
        }

        public override string Unit => "WC";

        public static implicit operator WaterColumn(Pascal pressure) => new(pressure.Value * UnitConversionConstants.PascalToWaterColumn);
    }
}
