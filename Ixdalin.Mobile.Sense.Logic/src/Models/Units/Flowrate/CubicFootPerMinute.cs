/*
 * Flow rate in cfm, with implicit conversion both ways to m³/h. The conversion multiplies by cubic
 * feet per cubic meter (MeterToFoot cubed) and divides by 60 minutes per hour.
 */
using Ixdalin.Mobile.Sense.Logic.Constants;

namespace Ixdalin.Mobile.Sense.Logic.Models.Units.Flowrate
{
    /// <summary>
    /// Flow rate in cubic feet per minute; 1 m³/h is about 0.589 cfm.
    /// </summary>
    public class CubicFootPerMinute : BaseUnit
    {
        private const double CubicFeetPerCubicMeter = UnitConversionConstants.MeterToFoot * UnitConversionConstants.MeterToFoot * UnitConversionConstants.MeterToFoot;
        private const double MinutesPerHour = 60;

        public CubicFootPerMinute(double value) : base(value)
        {
        }

        public override string Unit => "cfm";

        public static explicit operator CubicFootPerMinute(double value) => new(value);

        /// <summary>
        /// For example, 100 m³/h becomes 100 × about 35.31 / 60, or about 58.9 cfm.
        /// </summary>
        public static implicit operator CubicFootPerMinute(CubicMeterPerHour flowrate) => new(flowrate.Value * CubicFeetPerCubicMeter / MinutesPerHour);

        /// <summary>
        /// This is the reverse of the conversion above, so 58.9 cfm gives back about 100 m³/h.
        /// </summary>
        public static implicit operator CubicMeterPerHour(CubicFootPerMinute flowrate) => new(flowrate.Value * MinutesPerHour / CubicFeetPerCubicMeter);
    }
}
