/*
 * RegistrationBuilder for plain UserRegistration that keeps the base defaults unchanged.
 */
using Ixdalin.Mobile.Sdk.Core.Models;

namespace Ixdalin.Mobile.Core.Testing.Builders.Users
{
    public class UserRegistrationBuilder : RegistrationBuilder<UserRegistration>
    {
    }
}
