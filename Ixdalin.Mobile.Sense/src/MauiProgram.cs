using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CommunityToolkit.Maui;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Identity.Client;
using Microsoft.Maui;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Hosting;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Hosting;
using Microsoft.Maui.LifecycleEvents;
using Prism;
using Prism.DryIoc;
using Prism.Ioc;
using Ixdalin.Mobile.Core.Logic.Managers;
using Ixdalin.Mobile.Core.Logic.MonkeyCache.FileStore;
using Ixdalin.Mobile.Core.Ui.Managers;
using Ixdalin.Mobile.Core.Ui.Utils;
using Ixdalin.Mobile.Core.Ui.Utils.Loggers;
using Ixdalin.Mobile.Core.Sense;
using Ixdalin.Mobile.Sdk.Core.Api;
using Ixdalin.Mobile.Sense.Constants;
using Ixdalin.Mobile.Sense.Logic.Devices.Enums;
using Ixdalin.Mobile.Sense.Logic.Events;
using Ixdalin.Mobile.Sense.Logic.Extensions;
using Ixdalin.Mobile.Sense.Logic.Managers;
using Ixdalin.Mobile.Sense.Logic.Managers.Devices.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Managers.Interfaces;
using Ixdalin.Mobile.Sense.Managers.Interfaces;
using Ixdalin.Mobile.Sense.UI.Base;
using Ixdalin.Mobile.Sense.UI.Main;
using Prism.Events;
using Prism.Navigation;
using Ixdalin.Mobile.Core.Ui.Models.Enums;
using Ixdalin.Mobile.Sdk.Core.Logging;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.IotData;
using Ixdalin.Mobile.Sdk.VentilationControl;
using Ixdalin.Mobile.Sense.Logic;
using Ixdalin.Mobile.Sense.Logic.Models.Configuration;
using SkiaSharp.Views.Maui.Controls.Hosting;
using Ixdalin.Utility.DeviceSearch.Services;
using Ixdalin.Mobile.Sense.Logic.Repositories.Interfaces;
using AppEnum = Ixdalin.Mobile.Core.Ui.Models.Enums.AppEnum;
using NamedSize = Microsoft.Maui.Controls.NamedSize;

#if ANDROID
using Android.Content;
using Android.OS;
using Plugin.Firebase.Analytics;
using Plugin.Firebase.Core.Platforms.Android;
using Plugin.Firebase.Crashlytics;
using Ixdalin.Mobile.Sense.Platforms.Android.Handlers;
using Ixdalin.Mobile.Sense.Platforms.Android.Renderers;
#endif

namespace Ixdalin.Mobile.Sense;

using Microsoft.Maui;
using Microsoft.Maui.Hosting;

public static class MauiProgram
{
	/// <summary>
	/// Builds the app: the toolkit and Skia set-up, the fonts, the container with every service and
	/// page, and as first navigation the page OnInitialized chooses when the window is created.
	/// </summary>
	public static MauiApp CreateMauiApp()
	{
		var builder = MauiApp.CreateBuilder();
		builder
			.UseMauiApp<App>()
			.UseMauiCommunityToolkit()
			.UseSkiaSharp()
			.UsePrism(prism => prism
				.RegisterTypes(RegisterTypes)
				.CreateWindow(navigationService => navigationService.NavigateAsync(OnInitialized())))
			.ConfigureFonts(fonts =>
			{
				fonts.AddFont("SourceSansPro-Regular.ttf", "SourceSansPro-Regular");
				fonts.AddFont("SourceSansPro-Italic.ttf", "SourceSansPro-Italic");
				fonts.AddFont("SourceSansPro-Light.ttf", "SourceSansPro-Light");
				fonts.AddFont("SourceSansPro-SemiBold.ttf", "SourceSansPro-SemiBold");
				fonts.AddFont("SourceSansPro-Bold.ttf", "SourceSansPro-Bold");
				fonts.AddFont("SenseIcons.ttf", "SenseIcons");
			});
#if ANDROID
		builder
			.RegisterFirebaseServices()
			.ConfigureMauiHandlers(ConfigureHandlers);
#endif

		return builder.Build();
	}

	private static void RegisterTypes(IContainerRegistry containerRegistry)
	{
		PlatformRegistrations.RegisterTypes(containerRegistry);

		var languages = Enum.GetValues<LanguageEnum>().Select(language => language.GetDescription()).ToArray();
		containerRegistry.RegisterSenseCoreServices(languages, typeof(App));
		containerRegistry.RegisterAppServices();
		containerRegistry.RegisterViews();
		containerRegistry.RegisterDependencyContainers();

		containerRegistry.RegisterVentilationControlServices();
		containerRegistry.RegisterIoTDataServices();
		containerRegistry.RegisterSingleton<IDeviceSearchService, DeviceSearchService>();
		containerRegistry.RegisterSingleton<ISettingsManager, SettingsManager>();
		containerRegistry.RegisterSenseLogicServices();

		containerRegistry.Register<INavigationService, CustomPageNavigationService>();
	}

#if ANDROID
	private static MauiAppBuilder RegisterFirebaseServices(this MauiAppBuilder builder)
	{
		builder.ConfigureLifecycleEvents(events =>
		{
			events.AddAndroid(android => android.OnCreate((activity, _) =>
			{
				// Runs on every activity OnCreate, so Firebase is set up before any analytics or
				// crash report is sent.
				CrossFirebase.Initialize(activity);
				FirebaseAnalyticsImplementation.Initialize(activity);
				CrossFirebaseCrashlytics.Current.SetCrashlyticsCollectionEnabled(true);
				CrossFirebaseCrashlytics.Current.SendUnsentReports();
			}));
		});

		return builder;
	}

	private static void ConfigureHandlers(IMauiHandlersCollection handlers)
	{
		handlers.AddHandler(typeof(CommunityToolkit.Maui.Views.Popup),
			typeof(IxdalinPopupHandler));

		// Static opt-in that runs alongside handler registration, before any page with a multiline
		// label is created.
		IxdalinMutlilineLabelRenderer.AllowMultiLineTruncation();
		handlers.AddHandler(typeof(Microsoft.Maui.Controls.Toolbar), typeof(IxdalinToolbarHandler));
		handlers.AddHandler(typeof(Controls.StaticLabel), typeof(StaticLabelRenderer));
		handlers.AddHandler(typeof(Controls.StaticButton), typeof(StaticButtonRenderer));
		handlers.AddHandler(typeof(Microsoft.Maui.Controls.Entry), typeof(IxdalinEntryHandler));
		handlers.AddHandler(typeof(Controls.GroupedListPicker), typeof(IxdalinPickerRenderer));
		handlers.AddHandler(typeof(NavigationPage), typeof(IxdalinNavigationRenderer));
		handlers.AddHandler(typeof(GroupedListNavigationPage), typeof(IxdalinNavigationRenderer));
		handlers.AddHandler(typeof(Controls.StyleableLabel), typeof(StyleableLabelRenderer));
		handlers.AddHandler(typeof(WhiteNavigationContentPage), typeof(WhiteNavigationContentPageHandler));
	}
#endif

	/// <summary>
	/// Runs startup setup and returns the first navigation URI: walkthrough, onboarding, device
	/// setup or dashboard.
	/// </summary>
	private static string OnInitialized()
	{
		// Environment is set first so the constants resolved below see the production
		// configuration.
		SetEnvironment();

		VersionTracking.Track();

		LazyBarrel.ApplicationId = "Sense.Barrel";

		var richTextService = ContainerLocator.Container.Resolve<IStatusBarManager>();
		richTextService.SetLightTheme();

		// API configurations must be registered before any manager below makes a REST call.
		SetupRefitServices();

		var logger = ContainerLocator.Container.Resolve<ILogger>();
		var analyticsLogger = ContainerLocator.Container.Resolve<IAnalyticsLogger>();
		var settingsManager = ContainerLocator.Container.Resolve<ISettingsManager>();
		var authenticationManager = ContainerLocator.Container.Resolve<IAuthenticationManager>();

		// Flow flags from an earlier session are reset so an interrupted setup flow does not
		// resume on launch.
		settingsManager.SetSettingValue(PreferenceConstants.SelectedRole, string.Empty);
		settingsManager.SetSettingValue(PreferenceConstants.ShowSkipButtonOnConfigurationFlow, false);
		settingsManager.SetSettingValue(PreferenceConstants.IsConfiguringDevice, false);
		settingsManager.SetSettingValue(PreferenceConstants.IsReconfigureWifiFlow, false);
		settingsManager.SetSettingValue(PreferenceConstants.IsConfiguringAfterFactoryReset, false);
		settingsManager.SetSettingValue(PreferenceConstants.ShowDebugLogs, false);

		// Skip walkthrough if device os is below 7
		if (!settingsManager.WalkthroughShown && DeviceInfo.Platform == DevicePlatform.Android && DeviceInfo.Version.Major < 7)
		{
			settingsManager.WalkthroughShown = true;
		}

		// Until the walkthrough has been shown, login is not checked and the walkthrough is always
		// the start page.
		if (settingsManager.WalkthroughShown)
		{
			logger.LogTrace("Starting login");

			Response<bool>? logIn = null;
			var userLoggedIn = authenticationManager.VerifyUserLoggedInAsync();
			// Blocks startup for at most 4 seconds; on timeout logIn stays null and the user is
			// treated as not logged in.
			var completed = userLoggedIn.Wait(Constants.Constants.UserLoadingWaitTimeInMs);

			if (completed)
			{
				logIn = userLoggedIn.Result;
			}
			else
			{
				logger.LogEvent("[STARTUP] Refresh of use not completed in time");
			}

			if (logIn is { IsSuccess: true} && logIn.Result)
			{
				// User refresh is started without awaiting so it does not delay the first page;
				// its result only sets the log and analytics user id.
				Task.Factory.StartNew(async () =>
				{
					var user = ContainerLocator.Container.Resolve<IUserManager>();
					await user.UpdateCurrentUserAsync();
					if (logger is AppLogger appLogger)
					{
						string? userId = user.GetCurrentUser()?.Id.ToString();
						if (userId != null)
						{
							appLogger.UpdateUserId(userId);
							analyticsLogger.SetUserId(userId);
						}
					}
				}).Forget();

				logger.LogTrace("Starting to load residence");

				var logicalDevices = ContainerLocator.Container.Resolve<IDeviceManager>();
				var deviceRepository = ContainerLocator.Container.Resolve<IDeviceRepository>();
				var codeListManager = ContainerLocator.Container.Resolve<ICodeListManager>();
				var sensorInfoManager = ContainerLocator.Container.Resolve<ISetupSensorInfoManager>();
				var unauthorizedListener = ContainerLocator.Container.Resolve<IUnauthorizedListener>();

				var load = logicalDevices.LoadDevicesLinkedToAccountAsync();
				// Waits at most 10 seconds; the repository is read anyway, so devices cached
				// earlier still count in the log.
				completed = load.Wait(Constants.Constants.ResidenceLoadingWaitTimeInMs);
				var logicalList = deviceRepository.GetDevices(DeviceOriginEnum.LinkedToUser);
				var hasLogicalDevices = logicalList != null && logicalList.Any();

				logger.LogEvent("[STARTUP] Retrieve devices", new Dictionary<string, string>
				{
					{"completed", completed.ToString()},
					{"isSuccess", (completed && load.Result.IsSuccess).ToString()},
					{"hasValues", hasLogicalDevices.ToString()}
				});

				// The dashboard is chosen only when the load succeeded and devices exist; a failed
				// or slow load goes to the account-type decision instead.
				if (completed && load.Result.IsSuccess)
				{
					if (hasLogicalDevices)
					{
						return NavigationUrls.MainPageDashboard;
					}

					return GetStartPageForAccountType();
				}

				return GetStartPageForAccountType();
			}

			logger.LogEvent("[STARTUP] Not logged in");
			return $"{NavigationUrls.FormsNavigation}/{NavigationUrls.Onboarding}";
		}

		return NavigationUrls.Walkthrough;
	}

	/// <summary>
	/// Chooses between device setup and onboarding for a logged-in user without devices; it runs
	/// synchronously.
	/// </summary>
	private static string GetStartPageForAccountType()
	{
		var eventAggregator = ContainerLocator.Container.Resolve<IEventAggregator>();
		var userManager = ContainerLocator.Container.Resolve<IUserManager>();
		var logger = ContainerLocator.Container.Resolve<ILogger>();

		var isInstallerUser = userManager.GetAndUpdateIsInstaller();
		// Waits at most 2 seconds for the installer check; on timeout the user goes to onboarding.
		var installerCheckCompleted = isInstallerUser.Wait(Constants.Constants.InstallerLoadingWaitTimeInMs);
		logger.LogEvent("[STARTUP] No Devices navigation", new Dictionary<string, string>
		{
			{"completed", installerCheckCompleted.ToString()},
			{"isSuccess", (installerCheckCompleted && isInstallerUser.Result.IsSuccess).ToString()}
		});

		// Always sync the reports as soon as possible after logging in.
		var reportManager = ContainerLocator.Container.Resolve<IReportManager>();
		var cityCacheManager = ContainerLocator.Container.Resolve<ICityCacheManager>();
		reportManager.SyncReports(cityCacheManager.SearchCitiesForBelgium);

		// Device setup is chosen for an installer; anyone else, or a failed or slow check, goes to onboarding.
		if (installerCheckCompleted && isInstallerUser.Result.IsSuccess && isInstallerUser.Result.Result)
		{
			// Published before returning so setup values are cached ahead of the device-type page.
			eventAggregator.GetEvent<CacheSetupValues>().Publish();
			return NavigationUrls.MainPageSetupSelectDeviceType;
		}
		return $"{NavigationUrls.FormsNavigation}/{NavigationUrls.Onboarding}";
	}

	/// <summary>
	/// Registers one configuration per API area; all share the base URL and subscription key and
	/// differ in path and version.
	/// </summary>
	private static void SetupRefitServices()
	{
		var constants = ContainerLocator.Container.Resolve<Core.Logic.Constants.IAuthenticationConstants>();
		var i18NManager = ContainerLocator.Container.Resolve<Core.Logic.Managers.II18nManager>();

		// Language is read once here, so a later language change is not reflected in these
		// configurations.
		var apiConfiguration = new ApiConfiguration
		{
			Url = constants.ApiManagerUrl + "/" + ApiConfigurationConstants.DeviceControl,
			Key = constants.SubscriptionKey,
			Version = "1.0",
			EnableLogging = true,
			Language = i18NManager.CurrentLanguage
		};

		// DeviceControl uses version 1.0, while Data, Mylio and AiTips below use 1.2.
		RestServiceFactory.AddConfiguration(ApiConfigurationConstants.DeviceControl, apiConfiguration);

		var apiDataConfiguration = new ApiConfiguration()
		{
			Url = constants.ApiManagerUrl + "/" + ApiConfigurationConstants.Data,
			Key = constants.SubscriptionKey,
			Version = "1.2",
			EnableLogging = true,
			Language = i18NManager.CurrentLanguage
		};
		RestServiceFactory.AddConfiguration(ApiConfigurationConstants.Data, apiDataConfiguration);

		var apiMylioConfiguration = new ApiConfiguration()
		{
			Url = constants.ApiManagerUrl + "/" + ApiConfigurationConstants.Mylio,
			Key = constants.SubscriptionKey,
			Version = "1.2",
			EnableLogging = true,
			Language = i18NManager.CurrentLanguage
		};
		RestServiceFactory.AddConfiguration(ApiConfigurationConstants.Mylio, apiMylioConfiguration);

		var AiTipsConfiguration = new ApiConfiguration()
		{
			Url = constants.ApiManagerUrl + "/" + ApiConfigurationConstants.AiTips,
			Key = constants.SubscriptionKey,
			Version = "1.2",
			EnableLogging = true,
			Language = i18NManager.CurrentLanguage
		};
		RestServiceFactory.AddConfiguration(ApiConfigurationConstants.AiTips, AiTipsConfiguration);

		RestServiceFactory.SetLogger(ContainerLocator.Container.Resolve<ILogger>());
		RestServiceFactory.SetEventAggregator(ContainerLocator.Container.Resolve<IEventAggregator>());
	}

	private static void SetEnvironment()
	{
		IxdalinEnvironment.SetApp(AppEnum.Sense);
		IxdalinEnvironment.SetConfiguration(ConfigurationEnum.Production);
	}
}
