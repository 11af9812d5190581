using Ixdalin.Mobile.Sense.Logic.Models.Units;
using Ixdalin.Mobile.Sense.Logic.Models.Units.Area;
using Ixdalin.Mobile.Sense.Logic.Models.Units.Flowrate;

namespace Ixdalin.Mobile.Sense.Logic.Managers;

/// <summary>
/// Unit preferences; the Type getters return the unit class used for display, so callers convert
/// through these types instead of switching on enums.
/// </summary>
public interface IUnitsManager
{
    void SaveUnitPreferences(UnitSettings units);
    UnitSettings GetUnitPreferences();
    /// <summary>
    /// Each preferred-type getter returns a Type, so adding a unit means adding a class that the
    /// conversion code can handle.
    /// </summary>
    Type GetPreferredUnitTypeFlowrate();
    Type GetPreferredUnitTypePressure();
    Type GetPreferredUnitTypeArea();
    Type GetPreferredUnitTypeTemperature();
    string GetHourFormat();

    /// <summary>
    /// Converts the flowrate to the cubic meter per hour unit (Adapter)
    /// </summary>
    /// <param name="flowrateInPreferredUnit"></param>
    /// <returns></returns>
    CubicMeterPerHour GetCm3FromPreferredUnitFlowrate(double flowrateInPreferredUnit);

    /// <summary>
    /// Converts the area to the square meter unit (Adapter)
    /// </summary>
    /// <param name="areaInPreferredUnit"></param>
    /// <returns></returns>
    SquareMeter GetM2FromPreferredUnitArea(double areaInPreferredUnit);
}
