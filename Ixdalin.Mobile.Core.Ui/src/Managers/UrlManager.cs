/*
 * Builds localised web links from the current app language. The privacy, terms and contact URLs
 * get a region-qualified language segment, and the portal link is chosen by whether the user is an
 * installer.
 */
using Ixdalin.Mobile.Core.Logic.Managers;
using Ixdalin.Mobile.Core.Ui.Constants;
using Ixdalin.Mobile.Core.Ui.Managers.Interfaces;

namespace Ixdalin.Mobile.Core.Ui.Managers;

public class UrlManager : IUrlManager
{
    private readonly II18nManager _i18NManager;

    public UrlManager(II18nManager i18NManager)
    {
        _i18NManager = i18NManager;
    }

    public string GetPrivacyPolicyUrl()
    {
        return string.Format("https://www.company.example/{0}/privacy/user", GetUrlLanguage());
    }

    public string GetTermsAndConditionsUrl()
    {
        return string.Format("https://company.example/{0}/eula", GetUrlLanguage());
    }

    public string GetContactIxdalinURL()
    {
        return string.Format("https://www.company.example/{0}/contact-user-portal", GetUrlLanguage());
    }

    public string GetMyLioPortalUrl(bool isInstaller)
    {
        return !isInstaller ? UrlConstants.MyLioPortalEndUser : UrlConstants.MyLioPortalProfessional;
    }
    
    private string GetUrlLanguage()
    {
        // Only nl, fr and de have their own segment; any other language, including null, falls
        // back to en-gb, so fr gives .../fr-fr/eula.
        return _i18NManager.CurrentLanguage switch
        {
            "nl" => "nl-be",
            "fr" => "fr-fr",
            "de" => "de-de",
            _ => "en-gb"
        };
    }
}
