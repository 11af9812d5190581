/*
 * Temperature units a user may choose: Celsius or Fahrenheit.
 */
namespace Ixdalin.Mobile.Sense.Logic.Models.Configuration;

public enum TemperatureEnum
{
    Celsius,
    Fahrenheit
}
