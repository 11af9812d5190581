using Ixdalin.Mobile.Sense.Logic.Models.Configuration;

namespace Ixdalin.Mobile.Sense.Logic.Models.Units
{
    /// <summary>
    /// The units the user picked for flow rate, pressure, temperature, clock and area.
    /// </summary>
    public class UnitSettings
    {
        public FlowrateEnum Flowrate { get; set; }
        public PressureEnum Pressure { get; set; }
        public TemperatureEnum Temperature { get; set; }
        public ClockEnum Clock { get; set; }
        public AreaEnum Area { get; set; }
    }
}
