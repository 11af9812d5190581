namespace Ixdalin.Mobile.Sense.Logic.Models.Units.Pressure
{
    /// <summary>
    /// Pressure in pascal, the unit the devices use.
    /// </summary>
    public class Pascal : BaseUnit
    {
        public Pascal(double value) : base(value)
        {
        }

        public override string Unit => "Pa";

        public static explicit operator Pascal(double value) => new(value);
    }
}
