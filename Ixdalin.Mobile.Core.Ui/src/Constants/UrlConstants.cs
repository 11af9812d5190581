/*
 * Supplies the addresses the app links to or downloads from. These are page templates for terms,
 * privacy and contact, the end-user and professional portal hosts, four FAQ language codes, and
 * one archive URL per FAQ or error-code set. Each switch maps a ConfigurationEnum value to a host,
 * and a discard arm catches every configuration that is not listed.
 */
using Ixdalin.Mobile.Core.Ui.Models.Enums;
using Ixdalin.Mobile.Core.Ui.Utils;

namespace Ixdalin.Mobile.Core.Ui.Constants
{
    /// <summary>
    /// Help, policy and portal addresses. Values that use a switch are chosen once, when the class
    /// is first used, from IxdalinEnvironment.Configuration, and do not change after that.
    /// </summary>
    public static class UrlConstants
    {
        /// <summary>
        /// Each {0} is a composite-format placeholder, so these three strings need one argument
        /// passed through string.Format before they form a complete address.
        /// </summary>
        public const string TermsAndConditionsURL = "https://www.vendor.example/{0}/eula";
        public const string PrivacyPolicyURL = "https://www.vendor.example/{0}/privacy/user";
        public const string ContactIxdalinUrl = "https://www.vendor.example/{0}/contact-user-portal";

        /// <summary>
        /// Only Production and Testing have their own hosts here. Mock, Debug and Staging all fall
        /// to the discard arm, so a Debug build gets the stg- end-user host. If reading
        /// IxdalinEnvironment.Configuration throws during static initialization, every later use of
        /// UrlConstants fails with TypeInitializationException.
        /// </summary>
        public static readonly string MyLioPortalEndUser = IxdalinEnvironment.Configuration switch
        {
            ConfigurationEnum.Production => "user.portal.example",
            ConfigurationEnum.Testing => "dev-user.portal.example",
            _ => "stg-user.portal.example",
        };

        /// <summary>
        /// Uses the same mapping as the end-user host. For example, Configuration = Testing yields
        /// the dev. professional host, and Mock yields the stg. one.
        /// </summary>
        public static readonly string MyLioPortalProfessional = IxdalinEnvironment.Configuration switch
        {
            ConfigurationEnum.Production => "portal.example",
            ConfigurationEnum.Testing => "dev.portal.example",
            _ => "stg.portal.example",
        };

        
        // NEW FAQ URLS
        // 4 available languages respectively

        public const string UrlLangDutch = "nl-be";
        public const string UrlLangFrench = "fr-fr";
        public const string UrlLangGerman = "de-de";
        public const string UrlLangEnglish = "en-gb";

        /// <summary>
        /// Every archive URL below uses its production host only in Production. All other
        /// configurations, Testing included, download from the staging host. They are settable, so a
        /// run on one machine can point them at a local server.
        /// </summary>
        public static string GeneralSenseFaqZipUrl { get; set; } = IxdalinEnvironment.Configuration switch
        {
            ConfigurationEnum.Production => "https://faqs.support.example/ESP/FAQ/ESP_FAQ.zip",
            _ => "https://stg-faqs.support.example/ESP/FAQ/ESP_FAQ.zip",
        };

        /// <summary>
        /// The error-code archive and the FAQ archive of the same product share a host, and differ
        /// only in the ERRORS or FAQ folder and the file name.
        /// </summary>
        public static string GeneralSenseErrorCodesZipUrl { get; set; } = IxdalinEnvironment.Configuration switch
        {
            ConfigurationEnum.Production => "https://faqs.support.example/ESP/ERRORS/ESP_ERRORS.zip",
            _ => "https://stg-faqs.support.example/ESP/ERRORS/ESP_ERRORS.zip",
        };

        public static string WavesFaqZipUrl { get; set; } = IxdalinEnvironment.Configuration switch
        {
            ConfigurationEnum.Production => "https://faqs.support.example/WAVES/FAQ/WAVES_FAQ.zip",
            _ => "https://stg-faqs.support.example/WAVES/FAQ/WAVES_FAQ.zip",
        };

        public static string SenseFaqZipUrl { get; set; } = IxdalinEnvironment.Configuration switch
        {
            ConfigurationEnum.Production => "https://faqs.support.example/SENSE/FAQ/SENSE_FAQ.zip",
            _ => "https://stg-faqs.support.example/SENSE/FAQ/SENSE_FAQ.zip",
        };

        public static string HealthboxGoFaqZipUrl { get; set; } = IxdalinEnvironment.Configuration switch
        {
            ConfigurationEnum.Production => "https://faqs.support.example/HEALTHBOX_GO/FAQ/HEALTHBOX_GO_FAQ.zip",
            _ => "https://stg-faqs.support.example/HEALTHBOX_GO/FAQ/HEALTHBOX_GO_FAQ.zip",
        };

        /// <summary>
        /// This property downloads the IXDALIN_CONNECT archive. The Description on
        /// FaqEnum.GeneralConnect writes the same words with a space instead of an underscore, as
        /// HEALTHBOX GO does for HEALTHBOX_GO.
        /// </summary>
        public static string GeneralOutdoorFaqZipUrl { get; set; } = IxdalinEnvironment.Configuration switch
        {
            ConfigurationEnum.Production => "https://faqs.support.example/IXDALIN_CONNECT/FAQ/IXDALIN_CONNECT_FAQ.zip",
            _ => "https://stg-faqs.support.example/IXDALIN_CONNECT/FAQ/IXDALIN_CONNECT_FAQ.zip",
        };

        public static string HomeFaqZipUrl { get; set; } = "";

        /// <summary>
        /// Outside Production this points at the same SENSE archive as SenseFaqZipUrl.
        /// </summary>
        public static string OutdoorFaqZipUrl { get; set; } = IxdalinEnvironment.Configuration switch
        {
            ConfigurationEnum.Production => "",
            _ => "https://stg-faqs.support.example/SENSE/FAQ/SENSE_FAQ.zip",
        };

        /// <summary>
        /// The Skye1 and Skye2 error archives sit in separate SKYE and SKYE2 folders on the same
        /// host.
        /// </summary>
        public static string Skye1ErrorsZipUrl { get; set; } = IxdalinEnvironment.Configuration switch
        {
            ConfigurationEnum.Production => "https://faqs.support.example/SKYE/ERRORS/SKYE_ERRORS.zip",
            _ => "https://stg-faqs.support.example/SKYE/ERRORS/SKYE_ERRORS.zip",
        };

        public static string Skye2ErrorsZipUrl { get; set; } = IxdalinEnvironment.Configuration switch
        {
            ConfigurationEnum.Production => "https://faqs.support.example/SKYE2/ERRORS/SKYE2_ERRORS.zip",
            _ => "https://stg-faqs.support.example/SKYE2/ERRORS/SKYE2_ERRORS.zip",
        };
    }
}
