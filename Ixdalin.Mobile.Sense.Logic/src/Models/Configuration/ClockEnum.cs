/*
 * Clock display choice between 12-hour with AM/PM and 24-hour.
 */
namespace Ixdalin.Mobile.Sense.Logic.Models.Configuration;

public enum ClockEnum
{
    AM_PM,
    Hour24
}
