/*
 * Extension methods on Prism's IContainerRegistry that fill the app's dependency container: shared
 * core services plus a file manager, app-wide singletons for authorization, caching, logging and
 * analytics, one navigation entry per page, and the per-view-model dependency bundles. Each method
 * only adds registrations and returns nothing, so they belong to the container-building phase,
 * before anything is resolved. Singletons are created once and reused, while types added with
 * Register get a fresh instance on each resolution. Most pages are paired with an explicit view
 * model type, so Prism's view model locator uses that type instead of its naming convention.
 */
using Prism.Ioc;
using Ixdalin.Mobile.Core.Logic.IdentityProvider;
using Ixdalin.Mobile.Core.Ui;
using Ixdalin.Mobile.Core.Ui.Managers.Interfaces;
using Ixdalin.Mobile.Core.Ui.Utils.Loggers;
using Ixdalin.Mobile.Sdk.Core.Logging;
using Ixdalin.Mobile.Sense.Constants;
using Ixdalin.Mobile.Sense.DependencyContainers;
using Ixdalin.Mobile.Sense.DependencyContainers.Interfaces;
using Ixdalin.Mobile.Sense.Managers;
using Ixdalin.Mobile.Sense.Managers.Interfaces;
using Ixdalin.Mobile.Core.Ui.Utils.Loggers.Firebase;
using Ixdalin.Mobile.Sense.UI.Dashboard;
using Ixdalin.Mobile.Sense.UI.Main;
using Ixdalin.Mobile.Sense.UI.Onboarding;
using Ixdalin.Mobile.Sense.UI.Profile;
using Ixdalin.Mobile.Sense.UI.Settings;
using Ixdalin.Mobile.Sense.UI.Setup;
using Ixdalin.Mobile.Sense.UI.Setup.Configuration.HealthboxGo;
using Ixdalin.Mobile.Sense.UI.Setup.Configuration.Sense;
using Ixdalin.Mobile.Sense.UI.Settings.VisualisationSetup;
using Ixdalin.Mobile.Sense.UI.Support;
using Ixdalin.Mobile.Sense.UI.Walkthrough;
using System;

namespace Ixdalin.Mobile.Sense
{
    /// <summary>
    /// Static so its methods can be extension methods; it keeps no state, and every effect lands in
    /// the registry passed in.
    /// </summary>
    public static class ContainerRegistration
    {
        /// <summary>
        /// Passes the language list and resource assembly type unchanged to RegisterCoreServices,
        /// then adds the file manager; the two arguments are used only by that call.
        /// </summary>
        public static void RegisterSenseCoreServices(this IContainerRegistry containerRegistry, string[] availableLanguages, Type resourceAssemblyType)
        {
            containerRegistry.RegisterCoreServices(availableLanguages, resourceAssemblyType);
            // One FileManager instance is shared by every type that asks for IFileManager.
            containerRegistry.RegisterSingleton<IFileManager, FileManager>();
        }

        /// <summary>
        /// App-level services, all singletons except the B2C information, which comes from a
        /// factory delegate.
        /// </summary>
        public static void RegisterAppServices(this IContainerRegistry containerRegistry)
        {
            // A single listener instance, so every consumer resolving IUnauthorizedListener gets
            // the same object and any state it keeps.
            containerRegistry.RegisterSingleton<IUnauthorizedListener, UnauthorizedListener>();
            // Singleton, so the cache lives as long as the container rather than per resolution.
            containerRegistry.RegisterSingleton<ICityCacheManager, CityCacheManager>();
            // Analytics
            containerRegistry.RegisterSingleton<ILogger, AppLogger>();
            // General logging and analytics are separate contracts: ILogger resolves to AppLogger
            // and IAnalyticsLogger to the Firebase-backed logger, each as one shared instance.
            containerRegistry.RegisterSingleton<IAnalyticsLogger, FirebaseLogger>();

            // Registered with a factory rather than a type: each resolution invokes the lambda and
            // returns whatever B2CConstants.B2CInformation yields at that moment, so the container
            // constructs no IB2CInformation implementation itself.
            containerRegistry.Register<IB2CInformation>(() => B2CConstants.B2CInformation);
        }

        /// <summary>
        /// Registers each page under a navigation key that, by Prism's default, is the page's type
        /// name; for example, navigating to "DashboardPage" builds DashboardPage and binds a
        /// DashboardViewModel to it.
        /// </summary>
        public static void RegisterViews(this IContainerRegistry containerRegistry)
        {
            // Shared
            containerRegistry.RegisterForNavigation<Prism.Controls.PrismNavigationPage>();
            // No view model type is paired here, unlike most pages below.
            containerRegistry.RegisterForNavigation<GroupedListNavigationPage>();

            // Main
            containerRegistry.RegisterForNavigation<MainPage, MainViewModel>();
            // The view model is named explicitly, which keeps the binding working even if a class
            // is renamed or no longer matches the naming convention.
            containerRegistry.RegisterForNavigation<WebBrowserPage, WebBrowserViewModel>();

            // Walkthrough
            containerRegistry.RegisterForNavigation<WalkthroughPage, WalkthroughViewModel>();

            // Onboarding
            containerRegistry.RegisterForNavigation<OnboardingPage, OnboardingViewModel>();
            containerRegistry.RegisterForNavigation<RegisterPage, RegisterViewModel>();
            containerRegistry.RegisterForNavigation<AccountCreatedPage, AccountCreatedViewModel>();
            // CountrySelectionViewModel is also paired with SetupCountrySelectionPage further
            // down, so a change to it affects both that page and this one.
            containerRegistry.RegisterForNavigation<CountrySelectionPage, CountrySelectionViewModel>();
            containerRegistry.RegisterForNavigation<RegistrationSelectionPage, RegistrationSelectionViewModel>();

            // Dashboard
            containerRegistry.RegisterForNavigation<DashboardPage, DashboardViewModel>();

            // Setup
            containerRegistry.RegisterForNavigation<SetupSelectDeviceTypePage, SetupSelectDeviceTypeViewModel>();
            containerRegistry.RegisterForNavigation<SetupDefineRolePage, SetupDefineRoleViewModel>();
            containerRegistry.RegisterForNavigation<SetupStartSearchPage, SetupStartSearchViewModel>();
            containerRegistry.RegisterForNavigation<SetupSearchDevicePage, SetupSearchDeviceViewModel>();
            containerRegistry.RegisterForNavigation<SetupDeviceNotFoundPage, SetupDeviceNotFoundViewModel>();
            containerRegistry.RegisterForNavigation<SetupSelectDevicePage, SetupSelectDeviceViewModel>();
            containerRegistry.RegisterForNavigation<SetupStartAuthorisationPage, SetupStartAuthorisationViewModel>();
            containerRegistry.RegisterForNavigation<SetupAuthorisationPage, SetupAuthorisationViewModel>();
            containerRegistry.RegisterForNavigation<SetupCantActivateAuthorisationPage, SetupCantActivateAuthorisationViewModel>();
            containerRegistry.RegisterForNavigation<SetupCantFindYourDevicePage, SetupCantFindYourDeviceViewModel>();
            containerRegistry.RegisterForNavigation<SetupErrorsListPage, SetupErrorsListViewModel>();
            containerRegistry.RegisterForNavigation<SetupEnterCodePage, SetupEnterCodeViewModel>();
            containerRegistry.RegisterForNavigation<SetupErrorDetailsPage, SetupErrorDetailsViewModel>();
            // Configuration pages come from the HealthboxGo and Sense configuration namespaces
            // imported above, but they are registered the same way as the setup pages.
            containerRegistry.RegisterForNavigation<ConfigurationCountrySelectionPage, ConfigurationCountrySelectionViewModel>();
            containerRegistry.RegisterForNavigation<ConfigurationLocationPage, ConfigurationLocationViewModel>();
            containerRegistry.RegisterForNavigation<ConfigurationFlowratePage, ConfigurationFlowrateViewModel>();
            containerRegistry.RegisterForNavigation<ConfigurationCalibrationPage, ConfigurationCalibrationViewModel>();
            containerRegistry.RegisterForNavigation<ConfigurationCalibrationStatusPage, ConfigurationCalibrationStatusViewModel>();
            containerRegistry.RegisterForNavigation<ConfigurationCalibrationErrorPage, ConfigurationCalibrationErrorViewModel>();
            containerRegistry.RegisterForNavigation<ConfigurationTroubleshooterPage, ConfigurationTroubleshooterViewModel>();
            containerRegistry.RegisterForNavigation<LinkToHomeWiFiPage, LinkToHomeWiFiViewModel>();
            containerRegistry.RegisterForNavigation<LinkToHomeWiFiEnterPasswordPage, LinkToHomeWiFiEnterPasswordViewModel>();
            containerRegistry.RegisterForNavigation<LinkToHomeWiFiCantFindYourNetworkPage, LinkToHomeWiFiCantFindYourNetworkViewModel>();
            containerRegistry.RegisterForNavigation<LinkToHomeWiFiLinkingPage, LinkToHomeWiFiLinkingViewModel>();
            containerRegistry.RegisterForNavigation<LinkToHomeWiFiLinkingStatusPage, LinkToHomeWiFiLinkingStatusViewModel>();
            containerRegistry.RegisterForNavigation<LinkToHomeWiFiAddDevicePage, LinkToHomeWiFiAddDeviceViewModel>();
            containerRegistry.RegisterForNavigation<LinkToHomeWiFiAddDeviceStatusPage, LinkToHomeWiFiAddDeviceStatusViewModel>();
            containerRegistry.RegisterForNavigation<LinkToHomeWiFiLinkingSuccessfulPage, LinkToHomeWiFiLinkingSuccessfulViewModel>();
            containerRegistry.RegisterForNavigation<LinkToHomeWiFiAddDeviceFailedPage, LinkToHomeWiFiAddDeviceFailedViewModel>();
            containerRegistry.RegisterForNavigation<ConfigurationChooseBuildingTypePage, ConfigurationChooseBuildingTypeViewModel>();
            containerRegistry.RegisterForNavigation<ConfigurationChooseZoneIconPage, ConfigurationChooseZoneIconViewModel>();
            containerRegistry.RegisterForNavigation<ConfigurationZoneSpecificationPage, ConfigurationZoneSpecificationViewModel>();
            containerRegistry.RegisterForNavigation<ConfigurationPersonaliseSensorsPage, ConfigurationPersonaliseSensorsViewModel>();
            containerRegistry.RegisterForNavigation<ConfigurationPersonaliseSensorsExplanationPage, ConfigurationPersonaliseSensorsExplanationViewModel>();
            containerRegistry.RegisterForNavigation<ConfigurationCompletedPage, ConfigurationCompletedViewModel>();
            containerRegistry.RegisterForNavigation<ConfigurationHealthboxFlowratePage, ConfigurationHealthboxFlowrateViewModel>();
            containerRegistry.RegisterForNavigation<ConfigurationHealthboxFlowrateInfoPage, ConfigurationHealthboxFlowrateInfoViewModel>();
            // Reuses the onboarding country-selection view model with a separate page type, which
            // gives the setup flow its own navigation key.
            containerRegistry.RegisterForNavigation<SetupCountrySelectionPage, CountrySelectionViewModel>();

            // Settings
            containerRegistry.RegisterForNavigation<SettingsPage, SettingsViewModel>();
            // Each settings page carries its own view model; the installation details pages are
            // split per device type (Waves, Sense, HealthboxGo).
            containerRegistry.RegisterForNavigation<SettingsMyDevicesPage, SettingsMyDevicesViewModel>();
            containerRegistry.RegisterForNavigation<SettingsDeviceDetailsPage, SettingsDeviceDetailsViewModel>();
            containerRegistry.RegisterForNavigation<SettingsChangeLanguagePage, SettingsChangeLanguageViewModel>();
            containerRegistry.RegisterForNavigation<SettingsChangeUnitsPage, SettingsChangeUnitsViewModel>();
            containerRegistry.RegisterForNavigation<SettingsDeviceWifiConfigurationPage, SettingsDeviceWifiConfigurationViewModel>();
            containerRegistry.RegisterForNavigation<SettingsWavesInstallationDetailsPage, SettingsWavesInstallationDetailsViewModel>();
            containerRegistry.RegisterForNavigation<SettingsSenseInstallationDetailsPage, SettingsSenseInstallationDetailsViewModel>();
            containerRegistry.RegisterForNavigation<SettingsHealthboxGoInstallationDetailsPage, SettingsHealthboxGoInstallationDetailsViewModel>();
            containerRegistry.RegisterForNavigation<SettingsFactoryResetPage, SettingsFactoryResetViewModel>();
            containerRegistry.RegisterForNavigation<SettingsChangeRoomSettingsPage, SettingsChangeRoomSettingsViewModel>();
            containerRegistry.RegisterForNavigation<SettingsChooseZoneIconPage, SettingsChooseZoneIconViewModel>();

            // The Wi-Fi reconfiguration pages and the LED feedback page are registered alongside
            // the settings group.
            containerRegistry.RegisterForNavigation<LinkToHomeWiFiReconfigureSuccessPage, LinkToHomeWiFiReconfigureSuccessViewModel>();
            containerRegistry.RegisterForNavigation<LinkToHomeWiFiReconfigureStepsPage, LinkToHomeWiFiReconfigureStepsViewModel>();
            containerRegistry.RegisterForNavigation<LinkToHomeWiFiReconfigureStepsExplanationPage, LinkToHomeWiFiReconfigureStepsExplanationViewModel>();
            containerRegistry.RegisterForNavigation<SettingsVentilationSetupPage, SettingsVentilationSetupViewModel>();
            containerRegistry.RegisterForNavigation<SettingsVentilationSensorSetupPage, SettingsVentilationSensorSetupViewModel>();
            containerRegistry.RegisterForNavigation<SettingsVisualisationSetupPage, SettingsVisualisationSetupViewModel>();
            containerRegistry.RegisterForNavigation<ReconfigurationCompletedPage, ReconfigurationCompletedViewModel>();
            containerRegistry.RegisterForNavigation<SenseRepeatLedFeedbackPage, SenseRepeatLedFeedbackViewModel>();

            //Support
            containerRegistry.RegisterForNavigation<SupportPage, SupportViewModel>();
            containerRegistry.RegisterForNavigation<SupportDeviceListPage, SupportDeviceListViewModel>();
            containerRegistry.RegisterForNavigation<SupportDeviceErrorsPage, SupportDeviceErrorsViewModel>();
            containerRegistry.RegisterForNavigation<SupportDeviceErrorDetailPage, SupportDeviceErrorDetailViewModel>();
            containerRegistry.RegisterForNavigation<SupportFaqPage, SupportFaqViewModel>();
            containerRegistry.RegisterForNavigation<SupportFaqListPage, SupportFaqListViewModel>();
            containerRegistry.RegisterForNavigation<SupportFaqDetailPage, SupportFaqDetailViewModel>();

            // Profile
            containerRegistry.RegisterForNavigation<ProfilePage, ProfileViewModel>();
            containerRegistry.RegisterForNavigation<ProfileInfoPage, ProfileInfoViewModel>();
            // ProfileInfoCountrySelectionPage has its own view model, unlike the two
            // country-selection pages that share CountrySelectionViewModel.
            containerRegistry.RegisterForNavigation<ProfileInfoCountrySelectionPage, ProfileInfoCountrySelectionViewModel>();
        }

        /// <summary>
        /// Registered with Register rather than RegisterSingleton, so each resolution of one of
        /// these interfaces creates a new instance.
        /// </summary>
        public static void RegisterDependencyContainers(this IContainerRegistry containerRegistry)
        {
            containerRegistry.Register<IBaseViewModelDependencyContainer, BaseViewModelDependencyContainer>();
            containerRegistry.Register<ISettingsBaseViewModelDependencyContainer, SettingsBaseViewModelDependencyContainer>();
            // Setup and settings view models get their own dependency bundles, registered in the
            // same transient way.
            containerRegistry.Register<ISetupBaseViewModelDependencyContainer, SetupBaseViewModelDependencyContainer>();
        }
    }
}
