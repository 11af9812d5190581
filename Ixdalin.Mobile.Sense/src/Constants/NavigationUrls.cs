/*
 * Holds the route strings handed to Prism's navigation service, in three forms: composed paths
 * that put a menu page inside the navigation page wrapper, absolute paths starting with "/" that
 * rebuild the stack from the root, and plain page names navigated to relative to the current page.
 * Every segment must equal a name a page is registered under, or the navigation service cannot
 * resolve it; these are plain strings, so nothing checks them when compiling.
 */
namespace Ixdalin.Mobile.Sense.Constants
{
    /// <summary>
    /// Navigation names of the pages (the names RegisterViews registers them under) and the paths
    /// built from them. A path starting with "/" replaces the whole navigation stack.
    /// </summary>
    public static class NavigationUrls
    {
        /// <summary>
        /// Every composed and absolute path below is built on this segment, so changing its value
        /// changes all of them at once, and it must keep matching the navigation page's registered
        /// name.
        /// </summary>
        public const string FormsNavigation = "PrismNavigationPage";
        // Menu pages are shown as the flyout detail inside a navigation page, so their steps can push.
        public const string Dashboard = FormsNavigation + "/DashboardPage";
        /// <summary>
        /// These expand the same way as Dashboard, e.g. Settings becomes
        /// "PrismNavigationPage/SettingsPage"; having no leading slash, they keep the current
        /// stack.
        /// </summary>
        public const string Settings = FormsNavigation + "/SettingsPage";
        public const string Support = FormsNavigation + "/SupportPage";
        public const string Profile = FormsNavigation + "/ProfilePage";
        // Absolute: the stack is replaced by the menu page with the page as its detail.
        public const string MainPageDashboard = "/MainPage/" + Dashboard;
        /// <summary>
        /// Expands to "/MainPage/PrismNavigationPage/SetupSelectDeviceTypePage", so the device type
        /// choice opens as the menu page's detail on a fresh stack, unlike the relative
        /// SetupSelectDeviceType name further down.
        /// </summary>
        public const string MainPageSetupSelectDeviceType = "/MainPage/" + FormsNavigation + "/SetupSelectDeviceTypePage";
        /// <summary>
        /// Reuses Settings, giving "/MainPage/PrismNavigationPage/SettingsPage".
        /// </summary>
        public const string SettingsMainPage = "/MainPage/" + Settings;
        /// <summary>
        /// Expands to
        /// "/MainPage/PrismNavigationPage/DashboardPage/SettingsDeviceWifiConfigurationPage": the
        /// stack is reset to the dashboard and the Wi-Fi configuration page is pushed on top of it,
        /// so going back lands on the dashboard.
        /// </summary>
        public const string SettingsDeviceWifiConfigurationFromDashboard = MainPageDashboard + "/SettingsDeviceWifiConfigurationPage";
        /// <summary>
        /// Expands to "/PrismNavigationPage/OnboardingPage"; without the MainPage segment the
        /// onboarding page is shown with no menu page around it.
        /// </summary>
        public const string OnboardingResetStack = "/" + FormsNavigation + "/OnboardingPage";
        /// <summary>
        /// The value, SetupEnterCodePage, differs from the constant's own name; the value is what
        /// has to match the registered page.
        /// </summary>
        public const string SetupEnterBarcode = "SetupEnterCodePage";

        /// <summary>
        /// From here on each value is a single page name without a slash, pushed onto the current
        /// stack relative to the page that navigates; renaming a page registration means updating
        /// its entry here.
        /// </summary>
        public const string AccountCreated = "AccountCreatedPage";
        /// <summary>
        /// Entries are sorted alphabetically, not in the order any flow visits them, so the order
        /// here says nothing about navigation order.
        /// </summary>
        public const string ConfigurationCalibration = "ConfigurationCalibrationPage";
        public const string ConfigurationCalibrationError = "ConfigurationCalibrationErrorPage";
        public const string ConfigurationCalibrationStatus = "ConfigurationCalibrationStatusPage";
        public const string ConfigurationChooseBuildingType = "ConfigurationChooseBuildingTypePage";
        public const string ConfigurationChooseZoneIcon = "ConfigurationChooseZoneIconPage";
        public const string ConfigurationCompleted = "ConfigurationCompletedPage";
        public const string ConfigurationCountrySelection = "ConfigurationCountrySelectionPage";
        public const string ConfigurationFlowrate = "ConfigurationFlowratePage";
        public const string ConfigurationHealthboxFlowrate = "ConfigurationHealthboxFlowratePage";
        public const string ConfigurationHealthboxFlowrateInfo = "ConfigurationHealthboxFlowrateInfoPage";
        public const string ConfigurationLocation = "ConfigurationLocationPage";
        public const string ConfigurationPersonaliseSensors = "ConfigurationPersonaliseSensorsPage";
        public const string ConfigurationPersonaliseSensorsExplanation = "ConfigurationPersonaliseSensorsExplanationPage";
        public const string ConfigurationTroubleshooter = "ConfigurationTroubleshooterPage";
        public const string ConfigurationZoneSpecification = "ConfigurationZoneSpecificationPage";
        public const string CountrySelection = "CountrySelectionPage";
        /// <summary>
        /// All LinkToHomeWiFi names are relative, so each of these pages is pushed onto the stack
        /// of the page that navigates to it.
        /// </summary>
        public const string LinkToHomeWiFi = "LinkToHomeWiFiPage";
        public const string LinkToHomeWiFiAddDevice = "LinkToHomeWiFiAddDevicePage";
        public const string LinkToHomeWiFiAddDeviceFailed = "LinkToHomeWiFiAddDeviceFailedPage";
        public const string LinkToHomeWiFiAddDeviceStatus = "LinkToHomeWiFiAddDeviceStatusPage";
        public const string LinkToHomeWiFiCantFindYourNetwork = "LinkToHomeWiFiCantFindYourNetworkPage";
        public const string LinkToHomeWiFiEnterPassword = "LinkToHomeWiFiEnterPasswordPage";
        public const string LinkToHomeWiFiLinking = "LinkToHomeWiFiLinkingPage";
        public const string LinkToHomeWiFiLinkingStatus = "LinkToHomeWiFiLinkingStatusPage";
        public const string LinkToHomeWiFiLinkingSuccessful = "LinkToHomeWiFiLinkingSuccessfulPage";
        public const string LinkToHomeWiFiReconfigureSteps = "LinkToHomeWiFiReconfigureStepsPage";
        public const string LinkToHomeWiFiReconfigureStepsExplanation = "LinkToHomeWiFiReconfigureStepsExplanationPage";
        public const string LinkToHomeWiFiReconfigureSuccess = "LinkToHomeWiFiReconfigureSuccessPage";
        public const string Onboarding = "OnboardingPage";
        public const string ProfileInfo = "ProfileInfoPage";
        public const string ProfileInfoCountrySelection = "ProfileInfoCountrySelectionPage";
        public const string ReconfigurationCompleted = "ReconfigurationCompletedPage";
        public const string Register = "RegisterPage";
        public const string RegistrationSelection = "RegistrationSelectionPage";
        public const string SenseRepeatLedFeedback = "SenseRepeatLedFeedbackPage";
        public const string SettingsChangeLanguage = "SettingsChangeLanguagePage";
        public const string SettingsChangeRoomSettings = "SettingsChangeRoomSettingsPage";
        public const string SettingsChangeUnits = "SettingsChangeUnitsPage";
        public const string SettingsChooseZoneIcon = "SettingsChooseZoneIconPage";
        public const string SettingsDeviceDetails = "SettingsDeviceDetailsPage";
        /// <summary>
        /// Names the same page as the last segment of SettingsDeviceWifiConfigurationFromDashboard;
        /// this relative form keeps the current stack instead of resetting it to the dashboard.
        /// </summary>
        public const string SettingsDeviceWifiConfiguration = "SettingsDeviceWifiConfigurationPage";
        public const string SettingsFactoryReset = "SettingsFactoryResetPage";
        public const string SettingsHealthboxGoInstallationDetails = "SettingsHealthboxGoInstallationDetailsPage";
        public const string SettingsMyDevices = "SettingsMyDevicesPage";
        public const string SettingsSenseInstallationDetails = "SettingsSenseInstallationDetailsPage";
        public const string SettingsVentilationSensorSetup = "SettingsVentilationSensorSetupPage";
        public const string SettingsVentilationSetup = "SettingsVentilationSetupPage";
        public const string SettingsVisualisationSetup = "SettingsVisualisationSetupPage";
        public const string SettingsWavesInstallationDetails = "SettingsWavesInstallationDetailsPage";
        public const string SetupAuthorisation = "SetupAuthorisationPage";
        public const string SetupCantActivateAuthorisation = "SetupCantActivateAuthorisationPage";
        public const string SetupCantFindYourDevice = "SetupCantFindYourDevicePage";
        public const string SetupCountrySelection = "SetupCountrySelectionPage";
        public const string SetupDefineRole = "SetupDefineRolePage";
        public const string SetupDeviceNotFound = "SetupDeviceNotFoundPage";
        public const string SetupErrorDetails = "SetupErrorDetailsPage";
        public const string SetupErrorsList = "SetupErrorsListPage";
        public const string SetupSearchDevice = "SetupSearchDevicePage";
        public const string SetupSelectDevice = "SetupSelectDevicePage";
        /// <summary>
        /// The same page as MainPageSetupSelectDeviceType, but pushed onto the current stack rather
        /// than replacing it.
        /// </summary>
        public const string SetupSelectDeviceType = "SetupSelectDeviceTypePage";
        public const string SetupStartAuthorisation = "SetupStartAuthorisationPage";
        public const string SetupStartSearch = "SetupStartSearchPage";
        public const string SupportDeviceErrorDetail = "SupportDeviceErrorDetailPage";
        public const string SupportDeviceErrors = "SupportDeviceErrorsPage";
        public const string SupportDeviceList = "SupportDeviceListPage";
        public const string SupportFaq = "SupportFaqPage";
        public const string SupportFaqDetail = "SupportFaqDetailPage";
        public const string SupportFaqList = "SupportFaqListPage";
        public const string Walkthrough = "WalkthroughPage";
        public const string WebBrowser = "WebBrowserPage";
    }
}
