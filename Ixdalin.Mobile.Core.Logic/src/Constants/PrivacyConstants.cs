/*
 * Links to the terms and to the privacy policy; the privacy link holds a {0} placeholder that must
 * be filled with string.Format before use.
 */
namespace Ixdalin.Mobile.Core.Logic.Constants
{
    internal static class PrivacyConstants
    {
        public const string TermsAndConditionsUrl = "http://assets.vendor.example/eula/EULA_SaaS_Applications_Platforms.pdf";
        public const string PrivacyPolicyUrl      = "https://www.vendor.example/{0}/privacy/user";
    }
}
