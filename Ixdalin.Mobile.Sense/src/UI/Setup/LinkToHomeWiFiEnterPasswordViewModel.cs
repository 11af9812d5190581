/*
 * Runs the setup page where the user enters the password for the home Wi-Fi network a device
 * should join, plus a username when that network needs a company password. Initialize loads the
 * device and the selected network from the navigation parameters, reports an error code and stops
 * if either is missing, and otherwise builds the input cells. While the page is visible, edits to
 * those cells re-check whether the link command may run. The command passes the network, device id
 * and credentials on to the linking page. Coming back to this page with a success flag that is not
 * true switches the message to a failure text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using Microsoft.Maui;
using Prism.AppModel;
using Prism.Navigation;
using Ixdalin.Mobile.Core.Ui.Extensions;
using Ixdalin.Mobile.Core.Ui.Validators;
using Ixdalin.Mobile.Sdk.Core.Logging;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;
using Ixdalin.Mobile.Sense.Constants;
using Ixdalin.Mobile.Sense.DependencyContainers.Interfaces;
using Ixdalin.Mobile.Sense.Extensions;
using Ixdalin.Mobile.Sense.Logic.Managers.Devices.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Repositories.Interfaces;
using Ixdalin.Mobile.Sense.Models.CellModels;
using Ixdalin.Mobile.Core.Ui.Models.CellModels;

namespace Ixdalin.Mobile.Sense.UI.Setup;

internal class LinkToHomeWiFiEnterPasswordViewModel : SetupBaseViewModel, IInitialize, IPageLifecycleAware, INavigationAware
{
    private readonly IDeviceRepository _deviceRepository;
    private readonly ILogger _logger;
    private WifiModel _selectedWifi;
    private IDevice? _device;
    private SetupWifiCell? _wifiCell;
    /// <summary>
    /// Set only on back navigation. It chooses which text TxtMessage returns.
    /// </summary>
    private bool _isLinkingToHomeWifiFailed;
    private InputCell? _inputUsername;
    private InputCell? _inputPassword;
    private bool _showUsernameInput;

    public LinkToHomeWiFiEnterPasswordViewModel(ISetupBaseViewModelDependencyContainer dependencyContainer, IDeviceRepository deviceRepository, ILogger logger) : base(dependencyContainer, true)
    {
        _deviceRepository = deviceRepository;
        _logger = logger;
        CommandLink = new LockedAsyncCommand(OnLinkAsync, CanExecuteLink);
    }

    public string TxtTitle => I18NManager.Translate("link_to_home_wifi_enter_password_title");
    public string TxtSubtitle => I18NManager.Translate("link_to_home_wifi_enter_password_subtitle");
    /// <summary>
    /// If _device is null, the format argument is null and string.Format puts an empty string in
    /// its place.
    /// </summary>
    public string TxtSubtitleFailed => string.Format(I18NManager.Translate("link_to_home_wifi_enter_password_subtitle_failed"), _device?.GetTranslatedDeviceType(I18NManager));
    public string TxtLink => I18NManager.Translate("link_to_home_wifi_enter_password_link");
    public string TxtUsername => I18NManager.Translate("link_to_home_wifi_enter_password_username");
    public string TxtPassword => I18NManager.Translate("onboarding_password");
    /// <summary>
    /// This property is computed, so it raises no change on its own. OnNavigatedTo and Initialize
    /// raise it explicitly after the values it depends on change.
    /// </summary>
    public string TxtMessage => _isLinkingToHomeWifiFailed ? TxtSubtitleFailed : TxtSubtitle;
    public LockedAsyncCommand CommandLink { get; }

    public SetupWifiCell? WifiCell
    {
        get { return _wifiCell; }
        set { SetProperty(ref _wifiCell, value); }
    }

    public InputCell? InputUsername {
        get { return _inputUsername; }
        set { SetProperty(ref _inputUsername, value); }
    }
    
    public InputCell? InputPassword {
        get { return _inputPassword; }
        set { SetProperty(ref _inputPassword, value); }
    }
    
    public bool ShowUsernameInput
    {
        get => _showUsernameInput;
        set => SetProperty(ref _showUsernameInput, value);
    }
    
    public void OnNavigatedFrom(INavigationParameters parameters)
    {
    }

    public void OnNavigatedTo(INavigationParameters parameters)
    {
        if (parameters.GetNavigationMode() == NavigationMode.Back)
        {
            // The failure flag is the inverse of the success value carried back in the parameters.
            _isLinkingToHomeWifiFailed = !parameters.GetValue<bool>(NavigationUrlParameters.IsLinkingToHomeWifiSuccessful);
            RaisePropertyChanged(nameof(TxtMessage));
        }
    }

    public void OnAppearing()
    {
        // A cell that was never created is skipped. OnDisappearing detaches the same handler, so
        // showing the page again does not subscribe it twice.
        InputUsername?.AddPropertyChanged(InputCell_PropertyChanged);
        InputPassword?.AddPropertyChanged(InputCell_PropertyChanged);
    }

    public void OnDisappearing()
    {
        InputUsername?.RemovePropertyChanged(InputCell_PropertyChanged);
        InputPassword?.RemovePropertyChanged(InputCell_PropertyChanged);
    }

    public void Initialize(INavigationParameters parameters)
    {
        var selectedDeviceId = parameters.GetValue<Guid>(NavigationUrlParameters.SelectedDeviceId);
        _device = _deviceRepository.GetDeviceById(selectedDeviceId);
        // A missing device, or one without an inner Device, ends setup here with E9000. No input
        // cells are built, so CanExecuteLink stays false because InputPassword is null.
        if (_device?.Device is null)
        {
            HandleError(null, "E9000");
            return;
        }

        // This is raised once _device is set, so the failure text can include the translated
        // device type.
        RaisePropertyChanged(nameof(TxtMessage));
        _selectedWifi = parameters.GetValue<WifiModel>(NavigationUrlParameters.SelectedWifi);
        if (_selectedWifi is null)
        {
            HandleError(null, "E9140");
             return;
        }
        
        WifiCell = new SetupWifiCell { WifiModel = _selectedWifi };

        // Otherwise InputUsername stays null. CanExecuteLink then treats the username as
        // satisfied, and OnLinkAsync leaves it out of the parameters.
        if (_selectedWifi.IsCompanyPasswordRequired)
        {
            InputUsername = new InputCell
            {
                Placeholder = TxtUsername,
                ReturnType = ReturnType.Next,
                KeyboardType = Keyboard.Text
            };
            InputUsername.Validators.Add(new NotNullOrEmptyValidator());
            ShowUsernameInput = true;
        }
        
        InputPassword = new InputCell
        {
            Placeholder = TxtPassword,
            ReturnType = ReturnType.Done,
            KeyboardType = Keyboard.Text,
            IsPassword = true
        };
        InputPassword.Validators.Add(new NotNullOrEmptyValidator());
    }

    /// <summary>
    /// The catch only sees exceptions thrown while the parameters are built and the call is made. A
    /// fault inside the returned navigation task reaches the caller instead.
    /// </summary>
    private Task OnLinkAsync()
    {
        try
        {
            var navigationParameters = new NavigationParameters();
            
            navigationParameters.Add(NavigationUrlParameters.SelectedWifi, _selectedWifi);
            navigationParameters.Add(NavigationUrlParameters.SelectedDeviceId, _device.Device.DeviceId);

            if (InputUsername is not null)
            {
                navigationParameters.Add(NavigationUrlParameters.WifiUsername, InputUsername.Value);
            }
            
            navigationParameters.Add(NavigationUrlParameters.WifiPassword, InputPassword.Value);
            
            return NavigationService.NavigateAsync(NavigationUrls.LinkToHomeWiFiLinking, navigationParameters);
        }
        catch (Exception e)
        {
            // The log data holds the network name, the device id and any username, but never the
            // password.
            var data = new Dictionary<string, string> { {NavigationUrlParameters.SelectedWifi, _selectedWifi?.Name}, {NavigationUrlParameters.SelectedDeviceId, _device?.Device?.DeviceId.ToString()} };
            if (InputUsername is not null)
            {
                data.Add(NavigationUrlParameters.WifiUsername, InputUsername.Value);
            }

            _logger.LogError(e,data);
            // A bare throw rethrows the same exception after logging, keeping its stack trace.
            throw;
        }
    }
        
    protected override Task OnSkipAsync()
    {
        // When the skip button is shown, the base class decides where skipping leads.
        if (ShowSkipButton)
        {
            return base.OnSkipAsync();
        }
        
        var navigationParameters = new NavigationParameters();

        // The setting defaults to false when it has not been stored.
        var isReconfigureWifiFlow = SettingsManager.GetSettingValue(PreferenceConstants.IsReconfigureWifiFlow, false);
        
        if (isReconfigureWifiFlow)
        {
            //If this is the reconfigure flow, then skip back to Wi-Fi settings
            navigationParameters.Add(NavigationUrlParameters.SelectedDeviceId, _device.Id);
            return NavigationService.NavigateAsync(NavigationUrls.SettingsDeviceWifiConfigurationFromDashboard, navigationParameters);
        }

        // Execution only reaches here when isReconfigureWifiFlow is false, so IsInstalling is
        // always true.
        navigationParameters.Add(NavigationUrlParameters.IsInstalling, !isReconfigureWifiFlow);
        navigationParameters.Add(NavigationUrlParameters.HasSkippedWifi, true);
        return NavigationService.NavigateAsync(NavigationUrls.MainPageDashboard, navigationParameters);
    }

    private bool CanExecuteLink()
    {
        // Example: on a network needing a company password with an empty username, the result is
        // false. On an ordinary network with a valid password, the username check passes because
        // InputUsername is null, so the result is true.
        return (InputUsername is null || InputUsername.IsValid) && (InputPassword is not null && InputPassword.IsValid);
    }

    private void InputCell_PropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        // Each property change on either cell makes the command re-query CanExecuteLink.
        CommandLink.RaiseCanExecuteChanged();
    }
}
