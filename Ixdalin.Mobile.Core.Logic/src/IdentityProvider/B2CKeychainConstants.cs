/*
 * Keychain access group that AuthService gives the MSAL client builder for iOS token storage.
 */
namespace Ixdalin.Mobile.Core.Logic.IdentityProvider
{
    public static class B2CKeychainConstants
        {
            public const string IOSKeyChainGroup = "com.microsoft.adalcache";
        }
}
