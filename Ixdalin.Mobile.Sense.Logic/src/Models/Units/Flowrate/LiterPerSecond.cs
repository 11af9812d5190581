/*
 * Flow rate in l/s, converting both ways to m³/h through the factor 3.6.
 */
namespace Ixdalin.Mobile.Sense.Logic.Models.Units.Flowrate
{
    /// <summary>
    /// Flow rate in l/s; 1 l/s is 3.6 m³/h.
    /// </summary>
    public class LiterPerSecond : BaseUnit
    {
        private const double CubicMeterPerHourPerLiterPerSecond = 3.6;

        public LiterPerSecond(double value) : base(value)
        {
        }

        public override string Unit => "l/s";

        public static explicit operator LiterPerSecond(double value) => new(value);

        /// <summary>
        /// For example, 36 m³/h divided by 3.6 gives 10 l/s.
        /// </summary>
        public static implicit operator LiterPerSecond(CubicMeterPerHour flowrate) => new(flowrate.Value / CubicMeterPerHourPerLiterPerSecond);

        /// <summary>
        /// Multiplying by 3.6 reverses the conversion above, so 10 l/s becomes 36 m³/h.
        /// </summary>
        public static implicit operator CubicMeterPerHour(LiterPerSecond flowrate) => new(flowrate.Value * CubicMeterPerHourPerLiterPerSecond);
    }
}
