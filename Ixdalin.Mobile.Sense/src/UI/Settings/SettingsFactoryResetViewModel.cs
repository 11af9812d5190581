/*
 * Runs a factory reset on the device picked by id in the navigation parameters as soon as the page
 * appears, then moves the app into the setup flow. Initialize looks the device up in the
 * repository and OnAppearing starts the reset. On success, settings flags, the selected device and
 * a menu event are stored before the app navigates to either role definition or device search. If
 * the device is missing or the reset fails, the page navigates back and reports an error code.
 */
namespace Ixdalin.Mobile.Sense.UI.Settings;

using System;
using System.Threading.Tasks;
using DependencyContainers.Interfaces;
using Base;
using Constants;
using Core.Logic.Managers;
using Events;
using Logic.Models.Configuration;
using Logic.Managers;
using Logic.Repositories.Interfaces;
using Prism.AppModel;
using Prism.Events;
using Prism.Navigation;

#region

using Logic.Managers.Devices.Interfaces;
using Sdk.Core.Models;
using Sdk.VentilationControl.Models;

#endregion

internal class SettingsFactoryResetViewModel : BaseViewModel, IInitialize, IPageLifecycleAware
{
    private readonly ISettingsManager _settingsManager;
    private readonly IDeviceRepository _deviceRepository;
    private readonly IUserManager _userManager;
    private readonly IEventAggregator _eventAggregator;
    /// <summary>
    /// Fixed pause of 15000 ms (15 seconds) after the reset call.
    /// </summary>
    private const int FactoryResetDelayInMilliseconds = 15000;
    private IDevice _device;

    public SettingsFactoryResetViewModel(
        IBaseViewModelDependencyContainer dependencyContainer,
        ISettingsManager settingsManager,
        IUserManager userManager,
        IDeviceRepository deviceRepository,
        IEventAggregator eventAggregator) :
        base(dependencyContainer)
    {
        _settingsManager = settingsManager;
        _deviceRepository = deviceRepository;
        _userManager = userManager;
        _eventAggregator = eventAggregator;
    }

    /// <summary>
    /// IsBusy is set before the page appears, so the busy state covers the whole reset. _device
    /// stays null if the repository has no match, and FactoryResetDeviceAsync turns that into an
    /// error.
    /// </summary>
    public void Initialize(INavigationParameters parameters)
    {
        IsBusy = true;

        var deviceId = parameters.GetValue<Guid>(NavigationUrlParameters.SelectedDeviceId);
        _device = _deviceRepository.GetDeviceById(deviceId);
    }

    /// <summary>
    /// Starts the reset every time the page appears. The lifecycle callback returns void, so
    /// nothing awaits the reset.
    /// </summary>
    public async void OnAppearing()
    {
        await FactoryResetDeviceAsync(_device);
    }

    public void OnDisappearing()
    {
    }

    public async Task FactoryResetDeviceAsync(IDevice device)
    {
        // A missing device skips the reset entirely and leaves through the same back-and-report
        // path as a failed reset.
        if (device == null)
        {
            await HandleErrorAndGoBackAsync("E9000");
            return;
        }

        IsBusy = true;

        var factoryResetResult = await device.InstallationDetailsManager.FactoryResetDeviceAsync();

        // The pause runs before the result is checked, so both the success and failure paths wait
        // the full 15 seconds.
        await Task.Delay(FactoryResetDelayInMilliseconds);

        if (factoryResetResult.IsSuccess)
        {
            // These preferences are written before any navigation, so the setup pages opened below
            // can read them.
            _settingsManager.SetSettingValue(PreferenceConstants.IsConfiguringDevice, true);
            _eventAggregator
                .GetEvent<MenuChangedEvent>()
                .Publish(Ixdalin.Mobile.Sense.Models.Enums.MenuItemEnum.ResumeSetup);

            _settingsManager.SetSettingValue(PreferenceConstants.SelectedDeviceId, _device.Id.ToString());
            _settingsManager.SetSettingValue(PreferenceConstants.SelectedDeviceType, device.Device.DeviceType.ToString());
            _settingsManager.SetSettingValue(PreferenceConstants.IsConfiguringAfterFactoryReset, true);

            var navigationParameters = new NavigationParameters
            {
                { NavigationUrlParameters.IsFactoryResetFlow, true }
            };

            var installerResult = await _userManager.GetAndUpdateIsInstaller();

            IsBusy = false;

            // Role definition is shown only when the installer lookup succeeds, the user is an
            // installer, and the repository no longer finds the device by its device id. In every
            // other case the role is fixed to installer and setup goes straight to device search.
            if (installerResult.IsSuccess && installerResult.Result && _deviceRepository.GetDeviceById(device.Device.DeviceId) == null)
            {
                await NavigationService.NavigateAsync(NavigationUrls.SetupDefineRole, navigationParameters);
            }
            else
            {
                _settingsManager.SetSettingValue(PreferenceConstants.SelectedRole, RoleTypeEnum.Installer.ToString());

                await NavigationService.NavigateAsync(NavigationUrls.SetupStartSearch, navigationParameters);
            }
            return;
        }

        IsBusy = false;
        await HandleErrorAndGoBackAsync(factoryResetResult.ErrorCode);
    }

    /// <summary>
    /// Navigates back first and only then reports the error, so the error is raised after leaving
    /// this page.
    /// </summary>
    private async Task HandleErrorAndGoBackAsync(string errorCode)
    {
        await NavigationService.GoBackAsync();
        HandleError(null, errorCode);
    }
}
