/*
 * Reads and writes the user's unit choices as integer settings and maps each choice to a unit type
 * or a time format. Every getter calls GetUnitPreferences afresh, so a value saved with
 * SaveUnitPreferences is used by the next call. The two conversion methods turn a number in the
 * preferred unit into cubic meters per hour or square meters.
 */
using Ixdalin.Mobile.Core.Logic.Managers;
using Ixdalin.Mobile.Sense.Logic.Extensions;
using Ixdalin.Mobile.Sense.Logic.Models.Configuration;
using Ixdalin.Mobile.Sense.Logic.Models.Units;
using static Ixdalin.Mobile.Sense.Constants.PreferenceConstants;
using Ixdalin.Mobile.Sense.Logic.Models.Units.Flowrate;
using Ixdalin.Mobile.Sense.Logic.Models.Units.Pressure;
using System;
using Ixdalin.Mobile.Sense.Logic.Models.Units.Area;
using Ixdalin.Mobile.Sense.Logic.Models.Units.Temperature;

namespace Ixdalin.Mobile.Sense.Logic.Managers;

public class UnitsManager : IUnitsManager
{
    private readonly ISettingsManager _settingsManager;

    public UnitsManager(ISettingsManager settingsManager)
    {
        _settingsManager = settingsManager;
    }

    public UnitSettings GetUnitPreferences()
    {
        // Each enum is stored as its int value. A missing setting falls back to liters per second,
        // pascal, Celsius, the 24-hour clock and square meters.
        return new UnitSettings()
        {
            Flowrate = (FlowrateEnum)_settingsManager.GetSettingValue(UnitSettingsFlowrate, (int)FlowrateEnum.LiterPerSecond),
            Pressure = (PressureEnum)_settingsManager.GetSettingValue(UnitSettingsPressure, (int)PressureEnum.Pascal),
            Temperature = (TemperatureEnum)_settingsManager.GetSettingValue(UnitSettingsTemperature, (int)TemperatureEnum.Celsius),
            Clock = (ClockEnum)_settingsManager.GetSettingValue(UnitSettingsClock, (int)ClockEnum.Hour24),
            Area = (AreaEnum)_settingsManager.GetSettingValue(UnitSettingsArea, (int)AreaEnum.SquareMeters),
        };
    }

    public void SaveUnitPreferences(UnitSettings units)
    {
        _settingsManager.SetSettingValue(UnitSettingsFlowrate, (int)units.Flowrate);
        _settingsManager.SetSettingValue(UnitSettingsPressure, (int)units.Pressure);
        _settingsManager.SetSettingValue(UnitSettingsTemperature, (int)units.Temperature);
        _settingsManager.SetSettingValue(UnitSettingsClock, (int)units.Clock);
        _settingsManager.SetSettingValue(UnitSettingsArea, (int)units.Area);
    }

    public Type GetPreferredUnitTypeFlowrate()
    {
        // A stored int that matches no listed member casts to an unnamed enum value and reaches
        // the discard arm, which throws NotSupportedException. The same holds for the other
        // selectors below.
        return GetUnitPreferences().Flowrate switch
        {
            FlowrateEnum.CubicFeetPerMinute => typeof(CubicFootPerMinute),
            FlowrateEnum.CubicMeterPerHour => typeof(CubicMeterPerHour),
            FlowrateEnum.LiterPerSecond => typeof(LiterPerSecond),
            _ => throw new NotSupportedException()
        };
    }

    public Type GetPreferredUnitTypePressure()
    {
        return GetUnitPreferences().Pressure switch
        {
            PressureEnum.Pascal => typeof(Pascal),
            PressureEnum.WaterColumn => typeof(WaterColumn),
            _ => throw new NotSupportedException()
        };
    }

    public Type GetPreferredUnitTypeArea()
    {
        return GetUnitPreferences().Area switch
        {
            AreaEnum.SquareMeters => typeof(SquareMeter),
            AreaEnum.SquareFeet => typeof(SquareFoot),
            _ => throw new NotSupportedException()
        };
    }

    public Type GetPreferredUnitTypeTemperature()
    {
        return GetUnitPreferences().Temperature switch
        {
            TemperatureEnum.Celsius => typeof(Celsius),
            TemperatureEnum.Fahrenheit => typeof(Fahrenheit),
            _ => throw new NotSupportedException()
        };
    }

    public string GetHourFormat()
    {
        // For 15:05, the AM_PM pattern gives "3:05 PM" in an English culture and Hour24 gives
        // "15:05"; tt follows the current culture's designators.
        return GetUnitPreferences().Clock switch
        {
            ClockEnum.AM_PM => "h:mm tt",
            ClockEnum.Hour24 => "HH:mm",
            _ => throw new NotSupportedException()
        };
    }

    public CubicMeterPerHour GetCm3FromPreferredUnitFlowrate(double flowrateInPreferredUnit)
    {
        // Cast is given the preferred unit type and the number. Holding its result as dynamic
        // makes the cast below bind at runtime to the actual type, so a user-defined conversion on
        // that type to CubicMeterPerHour can apply; if none exists, the cast fails at runtime.
        var cubicMeterPerHour = GetPreferredUnitTypeFlowrate().Cast(flowrateInPreferredUnit);
        dynamic dCubicMeterPerHour = cubicMeterPerHour;
        return (CubicMeterPerHour)dCubicMeterPerHour;
    }

    public SquareMeter GetM2FromPreferredUnitArea(double areaInPreferredUnit)
    {
        // Same runtime-bound conversion as for flowrate, here targeting SquareMeter.
        var squareMeter = GetPreferredUnitTypeArea().Cast(areaInPreferredUnit);
        dynamic dSquareMeter = squareMeter;

        return (SquareMeter)dSquareMeter;
    }
}
