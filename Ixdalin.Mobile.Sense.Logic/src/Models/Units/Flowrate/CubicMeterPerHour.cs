namespace Ixdalin.Mobile.Sense.Logic.Models.Units.Flowrate
{
    /// <summary>
    /// Flow rate in m³/h, the unit the devices use.
    /// </summary>
    public class CubicMeterPerHour : BaseUnit
    {
        public CubicMeterPerHour(double value) : base(value)
        {
        }

        public override string Unit => "m³/h";

        public static explicit operator CubicMeterPerHour(double value) => new(value);
    }
}
