namespace Ixdalin.Mobile.Sense.Logic.Models.Units.Temperature
{
    /// <summary>
    /// Temperature in °C, the unit the devices use.
    /// </summary>
    public class Celsius : BaseUnit
    {
        public Celsius(double value) : base(value)
        {
        }

        public override string Unit => "°C";

        public static explicit operator Celsius(double value) => new(value);
    }
}
