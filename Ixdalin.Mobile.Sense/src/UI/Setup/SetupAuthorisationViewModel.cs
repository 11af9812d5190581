/*
 * Drives the setup screen shown after a device authorisation attempt. InitializeAsync reads an
 * authorisation flag from the navigation parameters and the selected device id from settings, then
 * loads the device. For an authorised device it sends the phone's local time zone to the device,
 * asks the device whether it is configured, and stores the result in AuthorisationState. Setting
 * that state refreshes every computed title, subtitle, image and button property. The two commands
 * branch on the same state to navigate: retry, help, the configuration flow, the installer
 * dashboard, or home Wi-Fi linking, which relies on the Wi-Fi settings captured during
 * initialisation.
 */
using System;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Input;
using Prism.Common;
using Prism.Navigation;
using Ixdalin.Mobile.Core.Ui.Managers;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;
using Ixdalin.Mobile.Sense.Constants;
using Ixdalin.Mobile.Sense.DependencyContainers.Interfaces;
using Ixdalin.Mobile.Sense.Extensions;
using Ixdalin.Mobile.Sense.Helpers;
using Ixdalin.Mobile.Sense.Logic.Devices.HealthboxGo.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Devices.Sense.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Managers.Devices.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Models.Configuration;
using Ixdalin.Mobile.Sense.Logic.Repositories.Interfaces;
using Ixdalin.Mobile.Sense.Models.Enums;

namespace Ixdalin.Mobile.Sense.UI.Setup;

/// <summary>
/// Setup page view model whose screen is described by a single AuthorisationState value. Most
/// navigation helpers use the null-forgiving Device, so they expect InitializeAsync to have loaded
/// a device first.
/// </summary>
internal class SetupAuthorisationViewModel : SetupBaseViewModel, IInitializeAsync
{
    private readonly Core.Logic.Managers.ISettingsManager _settingsManager;
    private readonly IDeviceRepository _deviceRepository;
    private readonly IDeviceLocationManager _deviceLocationManager;

    /// <summary>
    /// Parsed from the SelectedDeviceId setting in InitializeAsync and passed on as the device id
    /// when opening the Wi-Fi linking status page.
    /// </summary>
    private Guid _deviceId;
    /// <summary>
    /// Set only when the device reports itself configured and its Wi-Fi query succeeds with a
    /// result. It stays null otherwise, and NavigateToHomeLinkingFlow then sends the user to enter
    /// Wi-Fi details.
    /// </summary>
    private WifiConfiguration? _deviceWifiConfiguration;
    private IDevice? _device;
    private DeviceAuthorisationStateEnum _authorisationState;

    public SetupAuthorisationViewModel(ISetupBaseViewModelDependencyContainer dependencyContainer, IDeviceRepository deviceRepository,
        IDeviceLocationManager deviceLocationManager) : base(dependencyContainer, true)
    {
        _settingsManager = dependencyContainer.SettingsManager;
        _deviceRepository = deviceRepository;
        _deviceLocationManager = deviceLocationManager;

        // Both commands run the state-based handlers in the Navigation region, so their effect
        // changes whenever AuthorisationState changes.
        CommandAlternativeAction = new LockedAsyncCommand(OnAlternativeActionAsync);
        CommandMainAction = new LockedAsyncCommand(OnMainActionAsync);
    }

    #region Status Material Labels

    /// <summary>
    /// Each label is looked up through I18NManager every time it is read, so a later language
    /// change shows up on the next property change notification.
    /// </summary>
    public string TxtAuthorisationFailedTitle => I18NManager.Translate("setup_authorization_failed_title");

    public string TxtAuthorisationFailedSubtitle => I18NManager.Translate("setup_authorization_failed_subtitle");

    public string TxtAuthorisationOkTitle => I18NManager.Translate("setup_authorization_ok_title");

    public string TxtAuthorisationOkNotConfiguredSubtitle => I18NManager.Translate("setup_authorization_ok_not_configured_subtitle");

    public string TxtAuthorisationOkConfiguredSubtitle => I18NManager.Translate("setup_authorization_ok_configured_subtitle");

    public string TxtAuthorisationConfigure => I18NManager.Translate("setup_authorization_ok_configure");

    public string TxtAuthorisationEditConfiguration => I18NManager.Translate("setup_authorization_ok_edit_configuration");

    public string TxtAuthorisationSelect => I18NManager.Translate("setup_authorization_ok_select");

    public string TxtCantActivateTheAuthorisation => I18NManager.Translate("setup_cant_activate_authorisation_title");

    /// <summary>
    /// Null until InitializeAsync has loaded a device, and also when the device id was not found in
    /// the repository.
    /// </summary>
    public string? AuthorisationFailedImageSource => Device?.GetAuthorisationLockImageName();

    public string? AuthorisationOkImageSource => Device?.GetAuthorisationUnlockImageName();

    public string? TxtDeviceType => Device?.GetTranslatedDeviceType(I18NManager);

    #endregion

    public ICommand CommandAlternativeAction { get; }

    public ICommand CommandMainAction { get; }

    #region Status Material

    /// <summary>
    /// Every state other than Failed, including OkNotConfigured, shows the success title.
    /// </summary>
    public string TxtTitle => AuthorisationState == DeviceAuthorisationStateEnum.Failed ? TxtAuthorisationFailedTitle : TxtAuthorisationOkTitle;

    public string TxtSubtitle
    {
        get
        {
            switch (AuthorisationState)
            {
                case DeviceAuthorisationStateEnum.Failed:
                    return TxtAuthorisationFailedSubtitle;
                case DeviceAuthorisationStateEnum.OkConfigured:
                    return TxtAuthorisationOkConfiguredSubtitle;
                case DeviceAuthorisationStateEnum.OkNotConfigured:
                    return TxtAuthorisationOkNotConfiguredSubtitle;
                default:
                    return string.Empty;
            }
        }
    }

    /// <summary>
    /// Failed gives the lock image and both Ok states give the unlock image. Any other state makes
    /// the getter throw, so the view should bind it only after one of these three states has been
    /// set.
    /// </summary>
    public string? StatusImageSource
    {
        get
        {
            switch (AuthorisationState)
            {
                case DeviceAuthorisationStateEnum.Failed:
                    return AuthorisationFailedImageSource;

                case DeviceAuthorisationStateEnum.OkConfigured:
                case DeviceAuthorisationStateEnum.OkNotConfigured:
                    return AuthorisationOkImageSource;

                default:
                    throw new NotImplementedException();
            }
        }
    }

    #endregion

    #region Actions

    /// <summary>
    /// OkNotConfigured has no alternative navigation in OnAlternativeActionAsync, so the button is
    /// disabled for that state.
    /// </summary>
    public bool IsAlternativeActionEnabled => AuthorisationState is DeviceAuthorisationStateEnum.Failed or DeviceAuthorisationStateEnum.OkConfigured;

    public string TxtAlternativeActionTitle
    {
        get
        {
            switch (AuthorisationState)
            {
                case DeviceAuthorisationStateEnum.Failed:
                    return TxtCantActivateTheAuthorisation;

                case DeviceAuthorisationStateEnum.OkConfigured:
                    return TxtAuthorisationEditConfiguration;

                default:
                    return string.Empty;
            }
        }
    }

    /// <summary>
    /// TxtTryAgain is not declared in this class; it is inherited from the base view model.
    /// </summary>
    public string TxtMainActionTitle
    {
        get
        {
            switch (AuthorisationState)
            {
                case DeviceAuthorisationStateEnum.Failed:
                    return TxtTryAgain;

                case DeviceAuthorisationStateEnum.OkConfigured:
                    return TxtAuthorisationSelect;

                case DeviceAuthorisationStateEnum.OkNotConfigured:
                    return TxtAuthorisationConfigure;

                default:
                    return string.Empty;
            }
        }
    }

    #endregion Actions

    public IDevice? Device
    {
        get => _device;
        set => SetProperty(ref _device, value);
    }

    /// <summary>
    /// The title, subtitle, image and button properties are computed from this value. That is why
    /// the setter raises change notifications for all of them through UpdateView, even when
    /// SetProperty finds the value unchanged.
    /// </summary>
    public DeviceAuthorisationStateEnum AuthorisationState
    {
        get => _authorisationState;
        set
        {
            SetProperty(ref _authorisationState, value);
            UpdateView();
        }
    }

    /// <summary>
    /// If the SelectedDeviceId setting is missing or empty, no state is set and only IsBusy is
    /// toggled. If the id is not in the repository, error E9000 is reported and the authorisation
    /// flag is forced to false. The state then becomes Failed while Device is null, so the screen
    /// shows the failed texts with no image or device type.
    /// </summary>
    public async Task InitializeAsync(INavigationParameters parameters)
    {
        IsBusy = true;

        var isDeviceAuthorised = parameters.GetValue<bool>(NavigationUrlParameters.IsDeviceAuthorised);
        // new Guid throws if the stored setting is not a valid GUID string.
        var deviceIdString = _settingsManager.GetSettingValue(PreferenceConstants.SelectedDeviceId, null as string);
        if (!string.IsNullOrEmpty(deviceIdString))
        {
            _deviceId = new Guid(deviceIdString);
            var device = _deviceRepository.GetDeviceById(_deviceId);
            if (device == null)
            {
                isDeviceAuthorised = false;
                HandleError(null, "E9000");
            }

            // Device must be assigned before the time-zone and state queries, because
            // SetupGlobalTimeZone and the Setup methods read it through the Device property.
            Device = device;

            if (isDeviceAuthorised)
            {
                // The time zone is sent before the configuration query. If it fails, the error is
                // reported but setup still goes on to determine the state.
                await SetupGlobalTimeZone();

                // Each device family uses a different query: Waves checks calibration (V2), Sense
                // uses the Sense configuration manager (V1), and HealthBoxGo uses its own
                // configuration manager (V3).
                switch (Device!.Device.DeviceType)
                {
                    case DeviceType.Waves:
                        await SetupDeviceV2(device!);
                        break;
                    case DeviceType.Sense:
                        await SetupDeviceV1(device!);
                        break;
                    case DeviceType.HealthBoxGo:
                        await SetupDeviceV3(device!);
                        break;
                    default:
                        throw new NotSupportedException($"{Device.Device.DeviceType} not supported in {GetType().Name}.{MethodBase.GetCurrentMethod()}");
                }
            }
            else
            {
                AuthorisationState = DeviceAuthorisationStateEnum.Failed;
            }
        }

        IsBusy = false;
    }

    #region Update View

    private void UpdateView()
    {
        RaisePropertyChanged(nameof(TxtTitle));
        RaisePropertyChanged(nameof(TxtSubtitle));
        RaisePropertyChanged(nameof(TxtDeviceType));
        RaisePropertyChanged(nameof(StatusImageSource));
        RaisePropertyChanged(nameof(IsAlternativeActionEnabled));
        RaisePropertyChanged(nameof(TxtAlternativeActionTitle));
        RaisePropertyChanged(nameof(TxtMainActionTitle));
    }

    #endregion

    #region Navigation

    /// <summary>
    /// Failed opens the page that explains why authorisation cannot be activated. OkConfigured
    /// reopens configuration so it can be edited, and OkNotConfigured does nothing.
    /// </summary>
    private Task OnAlternativeActionAsync()
    {
        switch (AuthorisationState)
        {
            case DeviceAuthorisationStateEnum.Failed:
                return NavigationService.NavigateAsync(NavigationUrls.SetupCantActivateAuthorisation);

            case DeviceAuthorisationStateEnum.OkConfigured:
                return NavigateToConfigurationAsync();

            default:
                return Task.CompletedTask;
        }
    }

    private Task OnMainActionAsync()
    {
        switch (AuthorisationState)
        {
            case DeviceAuthorisationStateEnum.Failed:
                // The relative "../" prefix navigates up one level before opening the
                // start-authorisation page, so the retry replaces this page rather than stacking
                // on top of it.
                return NavigationService.NavigateAsync($"../{NavigationUrls.SetupStartAuthorisation}");

            case DeviceAuthorisationStateEnum.OkConfigured:
                return OkConfiguredNavigation();

            case DeviceAuthorisationStateEnum.OkNotConfigured:
                return NavigateToConfigurationAsync();

            default:
                return Task.CompletedTask;
        }
    }

    /// <summary>
    /// StartConfiguringDevice is called before the branch, so the device has entered configuration
    /// on both paths. A Sense device reporting deprecated software finishes configuration at once
    /// and skips country selection, going straight to home linking.
    /// </summary>
    private Task NavigateToConfigurationAsync()
    {
        var configurationDetails = new ConfigurationDetails
        {
            Device = Device!
        };

        Device!.ConfigurationManager.StartConfiguringDevice();

        if (Device.Device.IsDeprecatedSoftwareVersion() && Device.Device.DeviceType == DeviceType.Sense)
        {
            ((ISenseConfigurationManager)Device.ConfigurationManager).FinishConfiguration();
            return NavigateToHomeLinkingFlow();
        }

        var navigationParameters = new NavigationParameters();
        navigationParameters.Add(NavigationUrlParameters.ConfigurationDetails, configurationDetails);

        return NavigationService.NavigateAsync(NavigationUrls.ConfigurationCountrySelection, navigationParameters);
    }

    /// <summary>
    /// If the stored role string fails to parse, role keeps RoleTypeEnum's default value. Only the
    /// Installer role goes to the dashboard, flagged as installing; every other role continues to
    /// home Wi-Fi linking.
    /// </summary>
    private Task OkConfiguredNavigation()
    {
        var roleString = SettingsManager.GetSettingValue(PreferenceConstants.SelectedRole, string.Empty);
        Enum.TryParse(roleString, out RoleTypeEnum role);

        if (role == RoleTypeEnum.Installer)
        {
            var navigationParameters = new NavigationParameters();
            navigationParameters.Add(NavigationUrlParameters.IsInstalling, true);
            return NavigationService.NavigateAsync(NavigationUrls.MainPageDashboard, navigationParameters);
        }

        return NavigateToHomeLinkingFlow();
    }

    /// <summary>
    /// Decision order: with no stored Wi-Fi configuration or network name, the user is asked to
    /// link Wi-Fi. Otherwise location access must be available, or error E9142 is reported. Then,
    /// if the phone is still on the device's own network, the status page opens with the stored
    /// settings; if not, the add-device page opens.
    /// </summary>
    private async Task NavigateToHomeLinkingFlow()
    {
        if (_deviceWifiConfiguration == null || _deviceWifiConfiguration.NetworkName.IsNullOrEmpty())
        {
            await NavigateToLinkToWiFi();
        }
        else if (await IsLocationAccessible(_deviceLocationManager))
        {
            // The device's warranty number is what identifies its network when checking the
            // phone's current connection.
            var isPhoneConnectedToDevice = await WifiConnectionHelper.IsPhoneConnectedToDeviceAsync(Device!.Device.WarrantyNumber);
            if (isPhoneConnectedToDevice)
            {
                await NavigateToHomeWiFiLinkingStatus(_deviceWifiConfiguration);
            }
            else
            {
                await NavigateToAddDevice();
            }
        }
        else
        {
            HandleError(null, "E9142");
        }
    }

    private Task NavigateToHomeWiFiLinkingStatus(WifiConfiguration wifiConfiguration)
    {
        var navigationParameters = new NavigationParameters();
        navigationParameters.Add(NavigationUrlParameters.WifiConfiguration, wifiConfiguration);
        navigationParameters.Add(NavigationUrlParameters.SelectedDeviceId, _deviceId);
        // ConnectWithHomeWiFi tells the status page which linking step to show for the stored
        // configuration.
        navigationParameters.Add(NavigationUrlParameters.WiFiConnectionStatus, WiFiConnectionStatusEnum.ConnectWithHomeWiFi);

        return NavigationService.NavigateAsync(NavigationUrls.LinkToHomeWiFiLinkingStatus, navigationParameters);
    }

    private Task NavigateToAddDevice()
    {
        var navigationParameters = new NavigationParameters();
        // Unlike the status page, this passes the id held on the loaded device rather than the id
        // parsed from settings.
        navigationParameters.Add(NavigationUrlParameters.SelectedDeviceId, Device!.Device.DeviceId);
        return NavigationService.NavigateAsync(NavigationUrls.LinkToHomeWiFiAddDevice, navigationParameters);
    }

    private Task NavigateToLinkToWiFi()
    {
        var navigationParameters = new NavigationParameters();
        navigationParameters.Add(NavigationUrlParameters.SelectedDeviceId, Device!.Device.DeviceId);
        return NavigationService.NavigateAsync(NavigationUrls.LinkToHomeWiFi, navigationParameters);
    }

    #endregion

    #region Logic

    /// <summary>
    /// TimeZoneConverter turns the phone's local TimeZoneInfo into a POSIX time-zone string, the
    /// form the device's configuration manager receives.
    /// </summary>
    private async Task SetupGlobalTimeZone()
    {
        var posixTimeZoneString = TimeZoneConverter.Posix.PosixTimeZone.FromTimeZoneInfo(TimeZoneInfo.Local);
        var result = await Device!.ConfigurationManager.UpdateGlobalTimeZoneAsync(posixTimeZoneString);
        if (!result.IsSuccess)
        {
            // The method group is passed as the error context together with the failed response.
            HandleError(null, SetupGlobalTimeZone, responses: result);
        }
    }

    #region Sense v2

    /// <summary>
    /// For Waves devices a successful calibration means configured. A failed or empty calibration
    /// response counts as not configured rather than Failed, so the user is offered configuration
    /// instead of a retry.
    /// </summary>
    private async Task SetupDeviceV2(IDevice device)
    {
        var calibrationResponse = await device.CalibrationManager.GetCalibrationStatusAsync();
        if (calibrationResponse is { IsSuccess: true, Result: not null })
        {
            // Example: the call succeeds and Result.Result.Performed is false, so the state
            // becomes OkNotConfigured, the Wi-Fi query is skipped and _deviceWifiConfiguration
            // stays null.
            AuthorisationState = calibrationResponse.Result.Result.Performed
                ? DeviceAuthorisationStateEnum.OkConfigured
                : DeviceAuthorisationStateEnum.OkNotConfigured;

            if (AuthorisationState == DeviceAuthorisationStateEnum.OkConfigured)
            {
                // Save wifi configuration
                var wifiConfigurationResponse = await Device!.WifiConfigurationManager.GetWifiConfigurationAsync();
                // Only the device's Wi-Fi settings are kept. A failed Wi-Fi query leaves the field
                // null without changing the state.
                if (wifiConfigurationResponse is { IsSuccess: true, Result: not null })
                {
                    _deviceWifiConfiguration = wifiConfigurationResponse.Result;
                }
            }
        }
        else
        {
            AuthorisationState = DeviceAuthorisationStateEnum.OkNotConfigured;
        }
    }

    #endregion

    #region Sense v1

    /// <summary>
    /// The cast assumes a Sense device exposes an ISenseConfigurationManager; a true Result means
    /// configured. As with V2, a failed query falls back to OkNotConfigured.
    /// </summary>
    private async Task SetupDeviceV1(IDevice device)
    {
        var configurationResponse = await ((ISenseConfigurationManager)device.ConfigurationManager).GetConfigurationStateAsync();
        if (configurationResponse.IsSuccess)
        {
            AuthorisationState = configurationResponse.Result
                ? DeviceAuthorisationStateEnum.OkConfigured
                : DeviceAuthorisationStateEnum.OkNotConfigured;

            if (AuthorisationState == DeviceAuthorisationStateEnum.OkConfigured)
            {
                // Same Wi-Fi capture as V2, run only for the configured state.
                var wifiConfigurationResponse = await Device!.WifiConfigurationManager.GetWifiConfigurationAsync();
                if (wifiConfigurationResponse is { IsSuccess: true, Result: not null })
                {
                    _deviceWifiConfiguration = wifiConfigurationResponse.Result;
                }
            }
        }
        else
        {
            AuthorisationState = DeviceAuthorisationStateEnum.OkNotConfigured;
        }
    }

    #endregion

    #region Sense v3

    /// <summary>
    /// Same flow as SetupDeviceV1, but the configuration state comes from the HealthboxGo
    /// configuration manager interface.
    /// </summary>
    private async Task SetupDeviceV3(IDevice device)
    {
        var configurationResponse = await ((IHealthboxGoConfigurationManager)device.ConfigurationManager).GetConfigurationStateAsync();
        if (configurationResponse.IsSuccess)
        {
            AuthorisationState = configurationResponse.Result
                ? DeviceAuthorisationStateEnum.OkConfigured
                : DeviceAuthorisationStateEnum.OkNotConfigured;

            if (AuthorisationState == DeviceAuthorisationStateEnum.OkConfigured)
            {
                // The Wi-Fi settings stored here are later used to choose between linking Wi-Fi
                // and checking the phone's connection.
                var wifiConfigurationResponse = await Device!.WifiConfigurationManager.GetWifiConfigurationAsync();
                if (wifiConfigurationResponse is { IsSuccess: true, Result: not null })
                {
                    _deviceWifiConfiguration = wifiConfigurationResponse.Result;
                }
            }
        }
        else
        {
            AuthorisationState = DeviceAuthorisationStateEnum.OkNotConfigured;
        }
    }

    #endregion

    #endregion
}
