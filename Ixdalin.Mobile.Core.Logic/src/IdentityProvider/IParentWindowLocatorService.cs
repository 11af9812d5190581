/*
 * Supplies the current window, which AuthService hands to MSAL for interactive sign-in.
 */
namespace Ixdalin.Mobile.Core.Logic.IdentityProvider
{
    public interface IParentWindowLocatorService
    {
        public object GetCurrentParentWindow();
    }
}
