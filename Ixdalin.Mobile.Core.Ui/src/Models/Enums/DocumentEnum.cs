/*
 * Picks one of two legal documents: the terms and conditions or the privacy policy.
 */
namespace Ixdalin.Mobile.Core.Ui.Models.Enums
{
    public enum DocumentEnum
    {
        TermsAndConditions,
        PrivacyPolicy
    }
}
