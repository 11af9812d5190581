namespace Ixdalin.Mobile.Sense.Logic.Models.Units.Area
{
    /// <summary>
    /// Area in m², the unit the devices use.
    /// </summary>
    public class SquareMeter : BaseUnit
    {
        public SquareMeter(double value) : base(value)
        {
        }

        public override string Unit => "m²";

        public static explicit operator SquareMeter(double value) => new(value);
    }
}
