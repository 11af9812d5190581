/*
 * Default unit choices for flow rate, pressure, temperature, clock format and area. They are named
 * as segment indexes but typed as the matching enums.
 */
using Ixdalin.Mobile.Sense.Logic.Models.Configuration;

namespace Ixdalin.Mobile.Sense.Logic.Constants;

public static class SharedConstants
{
    public const FlowrateEnum DefaultFlowrateSegmentIndex = FlowrateEnum.CubicMeterPerHour;
    public const PressureEnum DefaultPressureSegmentIndex = PressureEnum.Pascal;
    public const TemperatureEnum DefaultTemperatureSegmentIndex = TemperatureEnum.Celsius;
    public const ClockEnum DefaultClockSegmentIndex = ClockEnum.Hour24;
    public const AreaEnum DefaultAreaSegmentIndex = AreaEnum.SquareMeters;
}
