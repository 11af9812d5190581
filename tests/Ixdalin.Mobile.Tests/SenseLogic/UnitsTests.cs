/*
 * Saves unit preferences, reads them back, and converts flow, area and temperature between the
 * preferred units and the internal ones. Cubic metres per hour, square metres and Celsius are the
 * base units.
 */
using Ixdalin.Mobile.Sense.Logic.Extensions;
using Ixdalin.Mobile.Sense.Logic.Managers;
using Ixdalin.Mobile.Sense.Logic.Models.Configuration;
using Ixdalin.Mobile.Sense.Logic.Models.Units;
using Ixdalin.Mobile.Sense.Logic.Models.Units.Temperature;

namespace Ixdalin.Mobile.Tests.SenseLogic;

[Collection("Sense logic")]
public class UnitsTests
{
    [Theory]
    [InlineData(FlowrateEnum.LiterPerSecond, AreaEnum.SquareMeters, TemperatureEnum.Celsius, ClockEnum.Hour24, 10, 36, 10, 21.5, "HH:mm")]
    [InlineData(FlowrateEnum.CubicFeetPerMinute, AreaEnum.SquareFeet, TemperatureEnum.Fahrenheit, ClockEnum.AM_PM, 100, 169.9, 0.929, 70.7, "h:mm tt")]
    [InlineData(FlowrateEnum.CubicMeterPerHour, AreaEnum.SquareMeters, TemperatureEnum.Celsius, ClockEnum.Hour24, 150, 150, 10, 21.5, "HH:mm")]
    public void PreferencesAreSavedAndValuesConvertFromAndToThePreferredUnits(FlowrateEnum flowrate, AreaEnum area,
        TemperatureEnum temperature, ClockEnum clock, double flowrateValue, double cubicMeterPerHour, double squareMeter,
        double shownTemperature, string hourFormat)
    {
        using var host = new SenseLogicHost(_ => (404, "{}"));
        var units = host.Resolve<IUnitsManager>();

        units.SaveUnitPreferences(new UnitSettings { Flowrate = flowrate, Area = area, Temperature = temperature, Clock = clock, Pressure = PressureEnum.Pascal });

        Assert.Equal((flowrate, area, temperature, clock), (units.GetUnitPreferences().Flowrate, units.GetUnitPreferences().Area, units.GetUnitPreferences().Temperature, units.GetUnitPreferences().Clock));
        // Worked numbers: 10 L/s × 3.6 = 36 m³/h, 100 cfm ≈ 169.9 m³/h, and m³/h passes 150
        // through unchanged.
        Assert.Equal(cubicMeterPerHour, units.GetCm3FromPreferredUnitFlowrate(flowrateValue).Value, 1);
        // An area of 10 stays 10 in square metres. In square feet it is 10 × 0.0929 ≈ 0.929 m².
        Assert.Equal(squareMeter, units.GetM2FromPreferredUnitArea(10).Value, 3);
        var shown = (CustomUnit)units.GetPreferredUnitTypeTemperature().Cast((Celsius)21.5);
        // 21.5 °C shows as 21.5 in Celsius and as 21.5 × 1.8 + 32 = 70.7 in Fahrenheit.
        Assert.Equal(shownTemperature, shown.Value, 1);
        // The 24-hour clock gives HH:mm. AM_PM gives h:mm tt.
        Assert.Equal(hourFormat, units.GetHourFormat());
    }
}
