/*
 * Contract for getting the policy, terms, contact and portal addresses; the portal address depends
 * on an installer flag.
 */
namespace Ixdalin.Mobile.Core.Ui.Managers;

public interface IUrlManager
{
    string GetPrivacyPolicyUrl();

    string GetTermsAndConditionsUrl();

    string GetContactIxdalinURL();

    string GetMyLioPortalUrl(bool isInstaller);
}
