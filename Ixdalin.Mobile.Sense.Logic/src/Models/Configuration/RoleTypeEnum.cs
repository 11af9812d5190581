/*
 * User role; Unknown is value zero and therefore the default.
 */
namespace Ixdalin.Mobile.Sense.Logic.Models.Configuration;

public enum RoleTypeEnum
{
    Unknown,
    Installer,
    EndUser
}
