/*
 * Shows the critical errors of the device chosen in settings as a list of cells, and lets the user
 * open one error or clear them all. Initialize reads the stored device id. OnAppearing and the
 * refresh command both find the device in the repository and rebuild the list through
 * SetupErrorsAsync; the refresh first clears the device's errors. A successful check that finds no
 * errors navigates back. Picking a cell opens the details page with the device type and the chosen
 * error.
 */
using Prism.AppModel;
using Prism.Navigation;
using Ixdalin.Mobile.Core.Ui.Managers.Interfaces;
using Ixdalin.Mobile.Core.Ui.Models.CellModels;
using Ixdalin.Mobile.Core.Ui.Utils;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;
using Ixdalin.Mobile.Sense.Constants;
using Ixdalin.Mobile.Sense.DependencyContainers.Interfaces;
using Ixdalin.Mobile.Sense.Extensions;
using Ixdalin.Mobile.Sense.Logic.Managers.Devices.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Repositories.Interfaces;
using Ixdalin.Mobile.Sense.Models.CellModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Ixdalin.Mobile.Sense.UI.Setup;

internal class SetupErrorsListViewModel : SetupBaseViewModel, IInitialize, IPageLifecycleAware
{
    private readonly IDeviceRepository _deviceRepository;
    private readonly IFileManager _fileManager;
    /// <summary>
    /// Set only by Initialize, and keeps its default value when no device id is stored.
    /// </summary>
    private Guid _deviceId;
    /// <summary>
    /// Looked up again on each load; WarningImage and OnSelectErrorAsync read the last result.
    /// </summary>
    private IDevice? _device;
    /// <summary>
    /// Starts empty so bindings have a list before the first load; loads change its contents
    /// through ReplaceWith rather than assigning a new collection.
    /// </summary>
    private CustomIxdalinObservableCollection<BaseCell> _errors = new();

    public SetupErrorsListViewModel(
        ISetupBaseViewModelDependencyContainer dependencyContainer,
        IDeviceRepository deviceRepository,
        IFileManager fileManager) : base(dependencyContainer, true)
    {
        _deviceRepository = deviceRepository;
        _fileManager = fileManager;

        // Every ErrorCell uses this command as its click command, with its Error as the parameter.
        CommandSelectError = new LockedAsyncCommand<Error>(OnSelectErrorAsync);
        CommandRefreshDevice = new LockedAsyncCommand(RefreshErrorsAsync);
    }

    public string TxtTitle => I18NManager.Translate("setup_errors_list_title");
    public string TxtMessage => I18NManager.Translate("setup_errors_list_subtitle");
    public string TxtRestartDevice => I18NManager.Translate("setup_errors_list_restart_device");
    public string WarningImage => _device?.GetWarningImageName();

    public ICommand CommandSelectError { get; }
    public ICommand CommandRefreshDevice { get; }

    /// <summary>
    /// Get or sets the errors
    /// </summary>
    public CustomIxdalinObservableCollection<BaseCell> Errors
    {
        get { return _errors; }
        set { SetProperty(ref _errors, value); }
    }

    /// <summary>
    /// Prepares the view model navigation data
    /// </summary>
    /// <param name="parameters">Parameters</param>
    public void Initialize(INavigationParameters parameters)
    {
        // The default is null, so a missing setting skips the Guid parse. new Guid throws a
        // FormatException for text that is not in a GUID format.
        var deviceId = SettingsManager.GetSettingValue(PreferenceConstants.SelectedDeviceId, (string)null);
        if (!string.IsNullOrEmpty(deviceId))
        {
            _deviceId = new Guid(deviceId);
        }
    }

    /// <summary>
    /// Refresh device events
    /// </summary>
    private async Task RefreshErrorsAsync()
    {
        IsBusy = true;
        _device = _deviceRepository.GetDeviceById(_deviceId);
        if (_device == null)
        {
            // The device is missing, so nothing is cleared or reloaded.
            HandleError(errorCode: "E9000", funcTryAgain: null, funcOk: null);
            IsBusy = false;
            return;
        }

        // Clearing comes before the reload so that the list shows only the errors still reported
        // after the clear.
        await _device.ConfigurationManager.ClearDeviceErrorsAsync();
        await SetupErrorsAsync();
        IsBusy = false;
    }

    /// <summary>
    /// Invokes when view appeared
    /// </summary>
    public async void OnAppearing()
    {
        IsBusy = true;
        await SetupErrorsAsync();
        IsBusy = false;
    }

    /// <summary>
    /// Invokes when view disappeared
    /// </summary>
    public void OnDisappearing()
    {
        // no specific implementation needed
    }

    /// <summary>
    /// Setup the errors
    /// </summary>
    private async Task SetupErrorsAsync()
    {
        _device = _deviceRepository.GetDeviceById(_deviceId);
        if (_device == null)
        {
            HandleError(errorCode: "E9000", funcTryAgain: null, funcOk: null);
            IsBusy = false;
            return;
        }

        // The warning image depends on the device that was just looked up.
        RaisePropertyChanged(nameof(WarningImage));

        var errorsResult = await _device.ConfigurationManager.CheckForCriticalDeviceErrorsAsync();
        List<BaseCell> items = new();
        if (errorsResult.IsSuccess)
        {
            if (errorsResult.Result.IsNullOrEmpty())
            {
                // IsBusy is lowered before leaving the page, and the list is not updated on this
                // path.
                IsBusy = false;
                await NavigationService.GoBackAsync();
                return;
            }

            // Each error becomes one cell. For example, Code 12 with Description "Fan" gives the
            // title "12 - Fan". The subtitle is looked up from the code's text, the device type
            // and the current language.
            items.AddRange(errorsResult.Result.Select(e => new ErrorCell()
            {
                Title = $"{e.Code} - {e.Description}",
                Subtitle = _fileManager.GetExplanationForError(e.Code.ToString(), _device.Device.DeviceType, I18NManager.CurrentLanguage),
                CommandOnClick = CommandSelectError,
                CommandParameter = e
            }));
        }
        else
        {
            // When the check fails, items stays empty, so the list below is cleared.
            HandleError(responses: errorsResult);
        }

        Errors.ReplaceWith(items);
    }

    private Task OnSelectErrorAsync(Error? error)
    {
        if (error != null)
        {
            // _device is not null here because cells exist only after a load that found the
            // device.
            NavigationParameters navigationParameters = new()
            {
                { NavigationUrlParameters.SelectedDeviceType, _device!.Device.DeviceType },
                { NavigationUrlParameters.SelectedError, error }
            };

            return NavigationService.NavigateAsync(NavigationUrls.SetupErrorDetails, navigationParameters);
        }

        // A null parameter does nothing.
        return Task.CompletedTask;
    }
}
