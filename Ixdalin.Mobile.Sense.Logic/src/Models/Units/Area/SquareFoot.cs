/*
 * Area in square feet, with a constant built from MeterToFoot squared (about 10.76). It converts
 * to square meters implicitly, for example 107.6 ft² becomes 10 m².
 */
using Ixdalin.Mobile.Sense.Logic.Constants;

namespace Ixdalin.Mobile.Sense.Logic.Models.Units.Area
{
    /// <summary>
    /// Area in ft²; 1 m² is about 10.76 ft².
    /// </summary>
    public class SquareFoot : BaseUnit
    {
        private const double SquareFeetPerSquareMeter = UnitConversionConstants.MeterToFoot * UnitConversionConstants.MeterToFoot;

        public SquareFoot(double value) : base(value)
        {
        }

        public override string Unit => "ft²";

        public static explicit operator SquareFoot(double value) => new(value);

        public static implicit operator SquareMeter(SquareFoot area) => new(area.Value / SquareFeetPerSquareMeter);
    }
}
