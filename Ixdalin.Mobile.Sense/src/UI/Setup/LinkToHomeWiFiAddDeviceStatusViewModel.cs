/*
 * Shows the result screen of adding a device over home Wi-Fi and finishes the setup flow.
 * Initialize looks up the device by the id passed in the navigation parameters and stores it in
 * Device, whose setter also refreshes the image and device-type text bound to it. Finishing asks
 * the device's Wi-Fi configuration manager for its details. On success they are attached to the
 * device, the skip-button setting is set to false and the dashboard is opened; otherwise the error
 * handler gets the failed response.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Prism.Commands;
using Prism.Navigation;
using Ixdalin.Mobile.Core.Logic;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sense.Constants;
using Ixdalin.Mobile.Sense.DependencyContainers.Interfaces;
using Ixdalin.Mobile.Sense.Extensions;
using Ixdalin.Mobile.Sense.Logic.Managers.Devices.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Repositories.Interfaces;

namespace Ixdalin.Mobile.Sense.UI.Setup;

internal class LinkToHomeWiFiAddDeviceStatusViewModel : SetupBaseViewModel, IInitialize
{
    private readonly IDeviceRepository _deviceRepository;
    private readonly IDeviceManager _deviceManager;
    
    private IDevice _device;

    public LinkToHomeWiFiAddDeviceStatusViewModel(ISetupBaseViewModelDependencyContainer dependencyContainer, IDeviceRepository deviceRepository, IDeviceManager deviceManager) : base(dependencyContainer, true)
    {
        _deviceRepository = deviceRepository;
        _deviceManager = deviceManager;
        
        CommandFinish = new LockedAsyncCommand(OnFinishAsync);
    }

    public string TxtTitle => I18NManager.Translate("link_to_home_wifi_adding_device_status_title");
    public string TxtSubtitle => I18NManager.Translate("link_to_home_wifi_adding_device_status_subtitle");
    public string TxtFinish => I18NManager.Translate("link_to_home_wifi_adding_device_status_finish");

    public string? TxtDeviceType => Device?.GetTranslatedDeviceType(I18NManager);

    public ICommand CommandFinish { get; }
    
    public IDevice? Device
    {
        get => _device;
        set
        {
            // LinkingSuccessImage and TxtDeviceType are both computed from Device, so they are
            // raised here after it changes; without this the bound image and type text would keep
            // showing the old device.
            SetProperty(ref _device, value);
            RaisePropertyChanged(nameof(LinkingSuccessImage));
            RaisePropertyChanged(nameof(TxtDeviceType));
        }
    }

    public string? LinkingSuccessImage => Device?.GetLinkingSuccessImageName();

    public void Initialize(INavigationParameters parameters)
    {
        var selectedDeviceId = parameters.GetValue<Guid>(NavigationUrlParameters.SelectedDeviceId);
        Device = _deviceRepository.GetDeviceById(selectedDeviceId);

        // A null Device means the repository found no device for the id, and this is reported as
        // error E9000.
        if (Device == null)
        {
            HandleError(null, "E9000", null, null);
        }
    }

    private async Task OnFinishAsync()
    {
        var deviceDetailsResponse = await Device!.WifiConfigurationManager.GetDeviceDetailsAsync();

        DeviceDetails? deviceDetails = null;
        
        // Details count only when the call succeeded and returned a result, so a success with a
        // null result goes to the else branch like a failure.
        if (deviceDetailsResponse.IsSuccess && deviceDetailsResponse.Result != null)
        {
            deviceDetails = deviceDetailsResponse.Result;
        }

        if (deviceDetails != null)
        {
            _deviceManager.AddDeviceDetailsToDevice(Device, deviceDetails);
            
            // We are done with the flow - Stop showing the skip button
            SettingsManager.SetSettingValue(PreferenceConstants.ShowSkipButtonOnConfigurationFlow, false);
            
            await NavigationService.NavigateAsync(NavigationUrls.MainPageDashboard);
        }
        else
        {
            HandleError(null, null, null, deviceDetailsResponse);
        }
    }
}
