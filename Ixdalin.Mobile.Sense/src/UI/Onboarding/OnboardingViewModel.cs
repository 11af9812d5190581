/*
 * Drives the onboarding screen with translated labels, commands for login, registration and
 * password reset, and a loading flag for the login flow. Login goes through the authentication
 * manager. On success it starts background downloads, refreshes the current user, tags the loggers
 * with the user id and checks installer status. It then routes to the dashboard or to device
 * setup, depending on whether linked devices are found. Each appearance sets a light status bar
 * and, on iOS and only while a stored setting allows it, makes a throwaway local network
 * connection attempt.
 */
using System.Net;
using System.Net.Sockets;
using Prism.AppModel;
using Prism.Events;
using Prism.Ioc;
using Prism.Navigation;
using Ixdalin.Mobile.Core.Logic.Constants;
using Ixdalin.Mobile.Core.Logic.Managers;
using Ixdalin.Mobile.Core.Ui.Managers;
using Ixdalin.Mobile.Core.Ui.Managers.Interfaces;
using Ixdalin.Mobile.Core.Ui.Models.Enums;
using Ixdalin.Mobile.Core.Ui.Utils.Loggers;
using Ixdalin.Mobile.Sdk.Core.Logging;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sense.Constants;
using Ixdalin.Mobile.Sense.DependencyContainers.Interfaces;
using Ixdalin.Mobile.Sense.Extensions;
using Ixdalin.Mobile.Sense.Logic.Devices.Enums;
using Ixdalin.Mobile.Sense.Logic.Events;
using Ixdalin.Mobile.Sense.Logic.Extensions;
using Ixdalin.Mobile.Sense.Logic.Managers;
using Ixdalin.Mobile.Sense.Logic.Managers.Devices.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Managers.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Models.Configuration;
using Ixdalin.Mobile.Sense.Logic.Repositories.Interfaces;
using Ixdalin.Mobile.Sense.Managers.Interfaces;
using Ixdalin.Mobile.Sense.UI.Base;

namespace Ixdalin.Mobile.Sense.UI.Onboarding;


internal class OnboardingViewModel : BaseViewModel, IPageLifecycleAware
{
    private readonly IAuthenticationManager _authenticationManager;
    private readonly IEventAggregator _eventAggregator;
    private readonly IDeviceRepository _deviceRepository;
    private readonly ISettingsManager _settingsManager;
    private readonly IFileManager _fileManager;
    private readonly ICityCacheManager _cityCacheManager;
    private readonly ILogger _logger;
    private readonly IStatusBarManager _statusBarManager;
    private readonly IAnalyticsLogger _analyticsLogger;

    /// <summary>
    /// Set while a login is in progress; cleared when the attempt fails or once the post-login work
    /// finishes.
    /// </summary>
    private bool _isLoadingUserInfo;

    public OnboardingViewModel(
        IBaseViewModelDependencyContainer dependencyContainer,
        IAuthenticationManager authenticationManager,
        IEventAggregator eventAggregator,
        ISettingsManager settingsManager,
        IFileManager fileManager,
        ICityCacheManager cityCacheManager,
        IDeviceRepository deviceRepository,
        ILogger logger,
        IStatusBarManager statusBarManager,
        IAnalyticsLogger analyticsLogger) : base(dependencyContainer)
    {
        _authenticationManager = authenticationManager;
        _eventAggregator = eventAggregator;
        _fileManager = fileManager;
        _settingsManager = settingsManager;
        _deviceRepository = deviceRepository;
        _cityCacheManager = cityCacheManager;
        _logger = logger;
        _statusBarManager = statusBarManager;
        _analyticsLogger = analyticsLogger;

        CommandLogin = new LockedAsyncCommand(OnLoginAsync);
        CommandRegister = new LockedAsyncCommand(OnRegisterAsync);
        CommandForgotPassword = new LockedAsyncCommand(OnForgotPasswordAsync);
    }

    #region Properties

    /// <summary>
    /// Label texts are looked up on every read rather than cached.
    /// </summary>
    public string TxtLogin => I18NManager.Translate("onboarding_login");

    public string TxtRegister => I18NManager.Translate("onboarding_register");

    public string TxtForgotPassword => I18NManager.Translate("onboarding_forgot_password");

    public LockedAsyncCommand CommandLogin { get; }

    public LockedAsyncCommand CommandRegister { get; }

    public LockedAsyncCommand CommandForgotPassword { get; }

    public bool IsLoadingUserInfo
    {
        get => _isLoadingUserInfo;
        set => SetProperty(ref _isLoadingUserInfo, value);
    }
    #endregion

    #region OnAppearing & OnDisappearing

    /// <summary>
    /// Runs on every appearance; the local network step checks its own stored setting, so after its
    /// first iOS run it does nothing.
    /// </summary>
    public void OnAppearing()
    {
        _statusBarManager.SetLightTheme();
        TriggerLocalNetworkPromptOniOS();
    }

    public void OnDisappearing()
    {
    }
    #endregion

    #region Commands

    /// <summary>
    /// The loading flag is set before authenticating. On success it stays set and
    /// OnLoginSuccessfulAsync clears it in its finally block; on failure it is cleared here.
    /// </summary>
    private async Task OnLoginAsync()
    {
        IsLoadingUserInfo = true;

        Response result = await _authenticationManager.LoginAsync();

        if (result.IsSuccess)
        {
            await OnLoginSuccessfulAsync();
        }
        else
        {
            IsLoadingUserInfo = false;

            // A login the user cancelled ends silently; any other failure goes through
            // HandleError.
            if (result.ErrorCode != ErrorConstants.AuthenticationCanceled)
            {
                HandleError();
            }
        }
    }

    /// <summary>
    /// The finally block clears the loading flag on every outcome, including exceptions, which
    /// still propagate to the caller.
    /// </summary>
    private async Task OnLoginSuccessfulAsync()
    {
        try
        {
            // Neither is awaited, so navigation after login does not wait for file or city cache
            // updates.
            DownloadSupportFiles();
            _cityCacheManager.UpdateLocalJsonFileIfNecessary().Forget();

            IUnauthorizedListener unauthorizedListener = (IUnauthorizedListener)ContainerLocator.Container.Resolve(typeof(IUnauthorizedListener));
            _settingsManager.SetSettingValue(PreferenceConstants.ShowSkipButtonOnConfigurationFlow, false);

            IUserManager userManager = (IUserManager)ContainerLocator.Container.Resolve(typeof(IUserManager));
            // Refreshed before GetCurrentUser so the id read below comes from the updated user.
            await userManager.UpdateCurrentUserAsync();

            // Both loggers are tagged only when the logger is an AppLogger and a current user with
            // an id exists.
            if (_logger is AppLogger appLogger)
            {
                string? userId = userManager.GetCurrentUser()?.Id.ToString();

                if (userId != null)
                {
                    appLogger.UpdateUserId(userId);
                    _analyticsLogger.SetUserId(userId);
                }
            }

            // Only IsSuccess decides the branch; a failed lookup is reported through HandleError
            // and no navigation happens.
            Response<bool> isInstallerResponse = await userManager.GetAndUpdateIsInstaller();
            if (isInstallerResponse.IsSuccess)
            {
                ISetupSensorInfoManager setupSensorInfoManager = (ISetupSensorInfoManager)ContainerLocator.Container.Resolve(typeof(ISetupSensorInfoManager));

                _eventAggregator.GetEvent<CacheSetupValues>().Publish();

                IDeviceManager deviceManager = (IDeviceManager)ContainerLocator.Container.Resolve(typeof(IDeviceManager));
                Response<List<Sdk.Core.Models.Device>> devicesResponse = await deviceManager.LoadDevicesLinkedToAccountAsync();

                IsBusy = false;

                // The dashboard is chosen only when the load succeeded and the repository holds at
                // least one device linked to the user, with the role saved as Installer first. A
                // failed load or an empty list falls through to device-type selection.
                if (devicesResponse.IsSuccess)
                {
                    List<Logic.Managers.Devices.Interfaces.IDevice>? foundDevices = _deviceRepository.GetDevices(DeviceOriginEnum.LinkedToUser);
                    if (!foundDevices.IsNullOrEmpty())
                    {
                        _settingsManager.SetSettingValue(PreferenceConstants.SelectedRole, RoleTypeEnum.Installer.ToString());
                        await NavigationService.NavigateAsync(NavigationUrls.MainPageDashboard);
                        return;
                    }
                }

                await NavigationService.NavigateAsync(NavigationUrls.MainPageSetupSelectDeviceType);
            }
            else
            {
                HandleError(responses: isInstallerResponse);
            }
        }
        finally
        {
            IsLoadingUserInfo = false;
        }
    }

    private Task OnRegisterAsync()
    {
        return NavigationService.NavigateAsync(NavigationUrls.RegistrationSelection);
    }

    private Task OnForgotPasswordAsync()
    {
        string url = _authenticationManager.GetPasswordResetURL();
        return OpenURLAsync(url);
    }

    /// <summary>
    /// Any failure is logged and reported through HandleError instead of propagating, including a
    /// null or malformed URL rejected by the Uri constructor.
    /// </summary>
    private async Task OpenURLAsync(string url)
    {
        try
        {
            await Browser.OpenAsync(new Uri(url), new BrowserLaunchOptions
            {
                LaunchMode = BrowserLaunchMode.SystemPreferred,
                TitleMode = BrowserTitleMode.Default,
                PreferredControlColor = SenseColors.IxdalinBlue,
                Flags = BrowserLaunchFlags.PresentAsFormSheet,
            });
        }
        catch (Exception exception)
        {
            _logger.LogError(exception);
            HandleError();
        }
    }

    /// <summary>
    /// Runs only while the stored flag is true (default true) and only on iOS, where it tries a
    /// synchronous TCP connection to the limited broadcast address and ignores any exception. It
    /// then stores false so later appearances skip it. On other platforms the flag is left
    /// untouched.
    /// </summary>
    private void TriggerLocalNetworkPromptOniOS()
    {

        if (_settingsManager.GetSettingValue(PreferenceConstants.TriggerLocalNetworkPromptOniOS, true))
        {
            if (DeviceInfo.Platform == DevicePlatform.iOS)
            {
                using (var client = new TcpClient())
                {
                    try
                    {
                        client.Connect(IPAddress.Parse("255.255.255.255"), 8052);
                    }
                    catch
                    {
                    }
                    client?.Close();
                }
                _settingsManager.SetSettingValue(PreferenceConstants.TriggerLocalNetworkPromptOniOS, false);
            }
        }
    }
    #endregion

    #region Private Methods

    /// <summary>
    /// Enumerates FileTypesToDownload on a thread-pool task and starts one download per type
    /// without awaiting any. The method returns without waiting for the enumeration.
    /// </summary>
    private void DownloadSupportFiles()
    {
        Task.Run(() =>
        {
            foreach (FileTypeEnum fileType in _fileManager.FileTypesToDownload)
            {
                _fileManager.DownloadFileIfOutdatedAsync(fileType).Forget();
            }
        });
    }
    #endregion
}
