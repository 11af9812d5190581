/*
 * Shows the error list of one device on a support page. InitializeAsync reads the device id from
 * the navigation parameters, looks the device up, loads its name as the page title, then builds
 * grouped cells from the device's error list. The refresh command restarts the device, waits, and
 * rebuilds the same list. Tapping an error opens its detail page. Each failed lookup or request
 * goes to HandleError and marks the list empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Prism.Common;
using Prism.Navigation;
using Ixdalin.Mobile.Core.Ui.Managers.Interfaces;
using Ixdalin.Mobile.Core.Ui.Models.CellModels;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;
using Ixdalin.Mobile.Sense.Constants;
using Ixdalin.Mobile.Sense.DependencyContainers.Interfaces;
using Ixdalin.Mobile.Sense.Extensions;
using Ixdalin.Mobile.Sense.Logic.Repositories.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Managers.Devices.Interfaces;
using Ixdalin.Mobile.Sense.Models.CellModels;
using Ixdalin.Mobile.Sense.Utils;

namespace Ixdalin.Mobile.Sense.UI.Support;

internal class SupportDeviceErrorsViewModel : Settings.SettingsBaseViewModel, IInitializeAsync
{
    private readonly IDeviceRepository _deviceRepository;
    private readonly IFileManager _fileManager;

    public SupportDeviceErrorsViewModel(ISettingsBaseViewModelDependencyContainer dependencyContainer, IDeviceRepository deviceRepository, IFileManager fileManager) : base(dependencyContainer)
    {
        _deviceRepository = deviceRepository;
        _fileManager = fileManager;
        CommandNavigateToError = new LockedAsyncCommand<Error>(OnNavigateToErrorAsync);
        CommandRefreshDevice = new LockedAsyncCommand(OnRefreshDeviceAsync);
    }

    #region properties

    /// <summary>
    /// Set only in InitializeAsync and null until then. CreateItemsAsync and both command handlers
    /// dereference it with the null-forgiving operator, so they rely on InitializeAsync having
    /// found the device.
    /// </summary>
    private IDevice? _device;

    public ICommand CommandNavigateToError { get; }
    public ICommand CommandRefreshDevice { get; }

    public string? TxtTitle { get; set; }
    public string TxtDeviceErrorsDisclaimer => I18NManager.Translate("support_device_errors_disclaimer");
    public string TxtDeviceNoErrorsDisclaimer => I18NManager.Translate("support_device_no_errors_disclaimer");
    public string TxtRefreshDevice => I18NManager.Translate("setup_errors_list_refresh_device");
    public string TxtEmptyListMessage => I18NManager.Translate("support_device_errors_empty_list_message");


    /// <summary>
    /// Backing field for the refresh button's visibility. CreateItemsAsync sets it to true when the
    /// device reports errors and false when it reports none.
    /// </summary>
    private bool _showRefreshDeviceButton;

    public bool ShowRefreshDeviceButton
    {
        get => _showRefreshDeviceButton;
        set => SetProperty(ref _showRefreshDeviceButton, value);
    }

    #endregion

    #region navigation

    public async Task InitializeAsync(INavigationParameters parameters)
    {
        // The device id arrives as a Guid under the SelectedDeviceId key; the device comes from
        // the repository, not from the parameters.
        var deviceId = parameters.GetValue<Guid>(NavigationUrlParameters.SelectedDeviceId);
        _device = _deviceRepository.GetDeviceById(deviceId);

        // No device matches the id, so error code E9000 is reported. IsBusy has not been set yet,
        // so there is nothing to clear before returning.
        if (_device == null)
        {
            HandleError(errorCode: "E9000");
            IsEmptyList = true;
            return;
        }
        
        IsBusy = true;
        
        var deviceNameResponse = await _device.InstallationDetailsManager.GetDeviceNameAsync();

        // A success flag with a null name still counts as a failure. IsBusy is cleared here
        // because it was set just above.
        if (!deviceNameResponse.IsSuccess || deviceNameResponse.Result == null)
        {
            HandleError(responses: deviceNameResponse);
            IsEmptyList = true;
            IsBusy = false;
            return;
        }

        TxtTitle = deviceNameResponse.Result;
        // The page's title is bound before this runs; TxtTitle has no notifying setter.
        RaisePropertyChanged(nameof(TxtTitle));

        await ExecuteSafelyAsync(CreateItemsAsync);
    }

    /// <summary>
    /// Builds either one group holding the centred no-errors message, or a bold-formatted
    /// disclaimer group followed by one group of error cells with a footer separator. Items is then
    /// replaced in a single call. A failed request leaves Items untouched and only sets
    /// IsEmptyList.
    /// </summary>
    private async Task CreateItemsAsync()
    {
        var errorListResponse = await _device!.ErrorManager.GetErrorListAsync();

        if (!errorListResponse.IsSuccess || errorListResponse.Result == null)
        {
            HandleError(responses: errorListResponse);
            IsEmptyList = true;
            return;
        }
        
        var items = new List<BaseCell>();
        var errors = errorListResponse.Result;
        
        // A null list and an empty list both count as no errors, so the refresh button is hidden.
        if (errors.IsNullOrEmpty())
        {
            ShowRefreshDeviceButton = false;
            
            var deviceNoErrorsDisclaimerCell = new GroupedListDescriptionCell
            {
                FormattedDescription = TxtDeviceNoErrorsDisclaimer,
                HorizontalOptions = Microsoft.Maui.Controls.LayoutOptions.Center,
                HorizontalTextAlignment = Microsoft.Maui.TextAlignment.Center,
            };
            items.AddRange(CreateCellsGroup(
                    [deviceNoErrorsDisclaimerCell]
                )
            );
        }
        else
        {
            ShowRefreshDeviceButton = true;
            
            var deviceErrorsDisclaimerCell = new GroupedListDescriptionCell
            {
                FormattedDescription = TxtDeviceErrorsDisclaimer.ConvertBoldTags(Fonts.GroupedListDescriptionCellFontSize),
                TextColor = SenseColors.TextDarkGrey,
            };

            items.AddRange(CreateCellsGroup(
                    [deviceErrorsDisclaimerCell]
                )
            );

            // Each error becomes one cell. For example, code 12 with description "Filter" gives
            // the title "12 - Filter". The subtitle is looked up by the code as a string, the
            // device type and the current language. The Error itself is the command parameter, so
            // a tap hands it to OnNavigateToErrorAsync.
            var errorCells = errors.Select(x => new ErrorCell
            {
                Title = $"{x.Code} - {x.Description}",
                Subtitle = _fileManager.GetExplanationForError(x.Code.ToString(), _device.Device.DeviceType, I18NManager.CurrentLanguage),
                Time = x.Time,
                Severity = x.Severity,
                CommandOnClick = CommandNavigateToError,
                CommandParameter = x
            }).ToList<BaseCell>();

            items.AddRange(CreateCellsGroup(
                    errorCells, 
                    showFooterSeparator: true
                )
            );
        }
        
        Items.ReplaceWith(items);
    }

    #endregion

    #region command actions

    /// <summary>
    /// A null parameter does nothing and returns a completed task. Otherwise the device type and
    /// the tapped error are passed to the detail page.
    /// </summary>
    private Task OnNavigateToErrorAsync(Error? error)
    {
        if (error != null)
        {
            var navigationParams = new NavigationParameters
            {
                { NavigationUrlParameters.SelectedDeviceType, _device!.Device.DeviceType },
                { NavigationUrlParameters.SelectedError, error }
            };

            return NavigationService.NavigateAsync(NavigationUrls.SupportDeviceErrorDetail, navigationParams);
        }
        
        return Task.CompletedTask;
    }
    
    private async Task OnRefreshDeviceAsync()
    {
        IsBusy = true;
        
        // Only a successful restart leads to a rebuild. A failed one is reported, and the current
        // cells stay as they are.
        var response = await _device!.ErrorManager.RestartDevice();
        
        if (!response.IsSuccess)
        {
            HandleError(responses: response);
        }
        else
        {
            // The wait length comes from the device, so the error list is read again only after
            // that delay has passed.
            await Task.Delay(_device.GetResetDelayInMilliseconds());   
            await ExecuteSafelyAsync(CreateItemsAsync);
        }
        
        // Reached on both the failure and the success path, so the busy state is cleared either
        // way.
        IsBusy = false;
    }

    #endregion
}
