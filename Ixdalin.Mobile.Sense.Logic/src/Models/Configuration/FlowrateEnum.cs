/*
 * Flow rate units a user may choose from, in three options.
 */
namespace Ixdalin.Mobile.Sense.Logic.Models.Configuration;

public enum FlowrateEnum
{
    CubicFeetPerMinute,
    LiterPerSecond,
    CubicMeterPerHour
}
