namespace Ixdalin.Mobile.Sense.Logic.Models.Units.Temperature
{
    /// <summary>
    /// Temperature in °F; 21.46 °C is 70.6 °F.
    /// </summary>
    public class Fahrenheit : BaseUnit
    {
        public Fahrenheit(double value) : base(value)
        {
        }

        public override string Unit => "°F";

        public static implicit operator Fahrenheit(Celsius temperature) => new(temperature.Value * 9 / 5 + 32);
    }
}
