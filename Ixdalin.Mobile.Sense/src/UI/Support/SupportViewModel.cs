/*
 * Builds the support screen's list of cells from three checks: whether a local API is reachable,
 * whether the internet connection is valid, and whether any devices are linked. CreateItemsAsync
 * runs on initialization, on back navigation and after the debug-log unlock, and it stores those
 * three checks in fields. The button command handlers read the same fields to decide whether to
 * navigate or launch anything. Until the first build finishes, the fields are false, so the gated
 * commands do nothing. Tapping the title three times turns on a setting that adds a send-logs
 * button.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;
using Prism.Commands;
using Prism.Navigation;
using Ixdalin.Mobile.Core.Logic.Managers;
using Ixdalin.Mobile.Core.Ui.Models.CellModels;
using Ixdalin.Mobile.Core.Ui.Utils.Loggers;
using Ixdalin.Mobile.Sense.Constants;
using Ixdalin.Mobile.Sense.DependencyContainers.Interfaces;
using Ixdalin.Mobile.Sense.Extensions;
using Ixdalin.Mobile.Sense.Logic.Managers;
using Ixdalin.Mobile.Sense.Logic.Managers.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Repositories.Interfaces;
using Ixdalin.Mobile.Sense.Models.CellModels;
using Ixdalin.Mobile.Sense.UI.Settings;
using Ixdalin.Mobile.Core.Ui.Managers;
using AppLogger = Ixdalin.Mobile.Core.Ui.Utils.Loggers.AppLogger;
using ISettingsManager = Ixdalin.Mobile.Core.Logic.Managers.ISettingsManager;

namespace Ixdalin.Mobile.Sense.UI.Support;

/// <summary>
/// Combines Prism's IInitializeAsync and INavigationAware hooks so the list is built on first
/// arrival and rebuilt when the user comes back to this page.
/// </summary>
internal class SupportViewModel : SettingsBaseViewModel, IInitializeAsync, INavigationAware
{    
    private readonly IUrlManager _urlManager;
    private readonly ISupportManager _supportManager;
    private readonly IConnectivityManager _connectivityManager;
    private readonly IUserManager _userManager;
    private readonly IDeviceRepository _deviceRepository;
    private readonly ISettingsManager _settingsManager;

    /// <summary>
    /// These three flags hold the results from the most recent CreateItemsAsync call, not live
    /// values; they decide both how each cell looks and whether its command acts.
    /// </summary>
    private bool _isLocalApiAvailable;
    private bool _hasValidInternetConnection;
    private bool _userHasLinkedDevices;
    /// <summary>
    /// Counts title taps toward the debug-log unlock and goes back to 0 on the third tap; it lives
    /// as long as this view model, so taps need not be consecutive within a short time.
    /// </summary>
    private int _supportTitleClicksCount = default;


    public SupportViewModel(ISettingsBaseViewModelDependencyContainer dependencyContainer,    IUrlManager urlManager, ISupportManager supportManager, IConnectivityManager connectivityManager, IUserManager userManager, IDeviceRepository deviceRepository, ISettingsManager settingsManager) : base(dependencyContainer)
    {
        _urlManager = urlManager;
        _supportManager = supportManager;
        _connectivityManager = connectivityManager;
        _userManager = userManager;
        _deviceRepository = deviceRepository;
        _settingsManager = settingsManager;
        CommandShowDeviceFailures = new LockedAsyncCommand(OnShowDeviceFailuresAsync);
        CommandShowFaq = new LockedAsyncCommand(OnShowFaqAsync);
        CommandContactIxdalin = new LockedAsyncCommand(OnContactIxdalinAsync);
        CommandSeeIntroAgain = new LockedAsyncCommand(OnSeeIntroAgainAsync);
        CommandGoToMyLioPortal = new LockedAsyncCommand(OnGoToMyLioPortalAsync);
        CommandSendLogs = new LockedAsyncCommand(OnSendLogs);
        // The title tap handler returns void, so it is wrapped in a plain DelegateCommand rather
        // than the locked async command used for the buttons.
        CommandOnTitleClick = new DelegateCommand(OnTitleClicked);
    }

    public ICommand CommandShowDeviceFailures { get; }
    public ICommand CommandShowFaq { get; }
    public ICommand CommandContactIxdalin { get; }
    public ICommand CommandSeeIntroAgain { get; }
    public ICommand CommandGoToMyLioPortal { get; }
    public ICommand CommandOnTitleClick { get; }

    public ICommand CommandSendLogs { get; }

    #region Public Properties

    public string TxtTitle => I18NManager.Translate("menu_support");
    public string TxtDeviceFailure => I18NManager.Translate("support_device_failure_title");
    public string TxtFaq => I18NManager.Translate("support_faq_title");
    public string TxtContactIxdalin => I18NManager.Translate("support_contact_ixdalin_title");
    public string TxtSeeIntroAgain => I18NManager.Translate("support_see_intro_again_title");
    public string TxtMyLioPortal => I18NManager.Translate("support_my_lio_portal_title");
    public string TxtLocalApiUnavailable => I18NManager.Translate("support_local_api_uvailable");
    public string TxtInternetUnavailable => I18NManager.Translate("support_internet_unavailable");
    public string TxtLocalAndServerApiUnavailable => I18NManager.Translate("support_local_and_server_api_unavailable");
    public string TxtDeviceFailureUnavailable => I18NManager.Translate("device_failure_unavailable");
    public string TxtVisitMyLioPortal => I18NManager.Translate("support_visit_mylio_portal");
    public string TxtVisitMyLioPortalOptimalPerformance => I18NManager.Translate("support_visit_mylio_portal_optimal_performance");
    public string TxtContinue => I18NManager.Translate("general_continue");

    public string TxtDebugLogs => I18NManager.Translate("support_debug_logs");

    #endregion

    #region Life cycle

    public Task InitializeAsync(INavigationParameters parameters) => ExecuteSafelyAsync(CreateItemsAsync);

    public void OnNavigatedFrom(INavigationParameters parameters)
    {
    }

    /// <summary>
    /// Only back navigation triggers a rebuild, so connectivity, API state and the alert count are
    /// refreshed after returning from pages such as the device list or FAQ; the first arrival is
    /// handled by InitializeAsync.
    /// </summary>
    public async void OnNavigatedTo(INavigationParameters parameters)
    {
        if (parameters.GetNavigationMode() == NavigationMode.Back)
        {
            await ExecuteSafelyAsync(CreateItemsAsync);
        }
    }

    #endregion

    #region Support logic

    private async Task CreateItemsAsync()
    {
        var items = new List<BaseCell>();

        // The results are written to fields before any cell is built, so the command handlers
        // later see the same state the cells were drawn with.
        _isLocalApiAvailable = _supportManager.CheckAtLeastOneLocalApiAvailable();
        _hasValidInternetConnection = await _connectivityManager.HasValidInternetConnectionAsync();
        _userHasLinkedDevices = !_deviceRepository.GetAllDevices().IsNullOrEmpty();

        // Create disclaimer/error cells
        var disclaimerList = new List<BaseCell>();
            
        // For example, no local API, linked devices and no internet gives the combined message;
        // with internet present, the same case gives only the local API message.
        var errorMessage = GetDisclaimerMessage(_isLocalApiAvailable, _hasValidInternetConnection, _userHasLinkedDevices);

        // If there is an error message, should always show it as the first item
        if (errorMessage != string.Empty)
        {
            var errorMessageCell = new GroupedListDescriptionCell
            {
                Description = errorMessage
            };
            disclaimerList.Add(errorMessageCell);
        }

        if (!_userHasLinkedDevices)
        {
            // If there is no error message, then the device failure unavailable cell will be proceeding the
            // create tags, so it shouldn't have a small spacing. If there is an error message
            // above, then this cell will be right below it, so it should have a small spacing.
            var deviceFailureUnavailableCell = new GroupedListDescriptionCell
            {
                Description = TxtDeviceFailureUnavailable,
                HasSmallTopSpacing = !disclaimerList.IsNullOrEmpty()
            };
            disclaimerList.Add(deviceFailureUnavailableCell);
        }

        // The disclaimer group is added only when it holds at least one cell, and its header is
        // drawn without a separator.
        if (!disclaimerList.IsNullOrEmpty())
        {
            items.AddRange(CreateCellsGroup(disclaimerList, showHeaderSeparator: false));
        }

        // Create button cells
        var deviceFailureCell = new GroupedListButtonCell
        {
            Icon = "\uE909",
            IconColor = _userHasLinkedDevices ? GetAvailableIconColor(_isLocalApiAvailable) : SenseColors.LightGreyBackground,
            Title = TxtDeviceFailure,
            TitleColor = _userHasLinkedDevices ? GetAvailableTitleColor(_isLocalApiAvailable) : SenseColors.LightGreyBackground,
            CommandOnClick = CommandShowDeviceFailures,
            ShowRightArrow = _userHasLinkedDevices && _isLocalApiAvailable
        };

        // The alert count is fetched only when the device-failure cell is enabled; if the call
        // fails, AlertCount keeps its default and no error is shown.
        if (_userHasLinkedDevices && _isLocalApiAvailable)
        {
            var totalAlertCountResponse = await _supportManager.GetTotalAlertCountAsync();
            if (totalAlertCountResponse.IsSuccess)
            {
                deviceFailureCell.AlertCount = totalAlertCountResponse.Result;
            }
        }

        // The FAQ cell does not depend on connectivity, so its icon is always blue and it sets no
        // title colour or arrow.
        var faqCell = new GroupedListButtonCell
        {
            Icon = "\uE921",
            IconColor = SenseColors.BlueForeground,
            Title = TxtFaq,
            CommandOnClick = CommandShowFaq
        };

        // Without internet this cell is greyed and loses its arrow, but it stays tappable;
        // OnContactIxdalinAsync then returns without launching anything.
        var contactIxdalinCell = new GroupedListButtonCell
        {
            Icon = "\uE967",
            IconColor = GetAvailableIconColor(_hasValidInternetConnection),
            Title = TxtContactIxdalin,
            TitleColor = GetAvailableTitleColor(_hasValidInternetConnection),
            CommandOnClick = CommandContactIxdalin,
            ShowRightArrow = _hasValidInternetConnection
        };

        var seeIntroAgainCell = new GroupedListButtonCell
        {
            Icon = "\uE95A",
            IconColor = SenseColors.BlueForeground,
            Title = TxtSeeIntroAgain,
            CommandOnClick = CommandSeeIntroAgain
        };

        // The portal cell follows the same internet gating as the contact cell, and
        // OnGoToMyLioPortalAsync checks the same flag.
        var myLioPortalCell = new GroupedListButtonCell
        {
            Icon = "\uE947",
            IconColor = GetAvailableIconColor(_hasValidInternetConnection),
            Title = TxtMyLioPortal,
            TitleColor = GetAvailableTitleColor(_hasValidInternetConnection),
            CommandOnClick = CommandGoToMyLioPortal,
            ShowRightArrow = _hasValidInternetConnection
        };

        // The send-logs cell hides its separator and is added last only when the debug setting is
        // on, so it always ends the group.
        var sendLogsCell = new GroupedListButtonCell
        {
            Icon = "\uE969",
            IconColor = SenseColors.BlueForeground,
            Title = TxtDebugLogs,
            CommandOnClick = CommandSendLogs,
            ShowRightArrow = true,
            ShowSeparator = false
        };
            
        List<BaseCell> buttonItems;
        // Android devices with a major version below 7 get four buttons and no see-intro entry;
        // every other platform and version gets five.
        if (DeviceInfo.Platform == DevicePlatform.Android && DeviceInfo.Version.Major < 7)
            buttonItems = new List<BaseCell>
            {
                deviceFailureCell,
                faqCell,
                contactIxdalinCell,
                myLioPortalCell
            };
        else
            buttonItems = new List<BaseCell>
                {
                    deviceFailureCell,
                    faqCell,
                    contactIxdalinCell,
                    seeIntroAgainCell,
                    myLioPortalCell
                };

        if(_settingsManager.GetSettingValue(PreferenceConstants.ShowDebugLogs, false))
        {
            buttonItems.Add(sendLogsCell);
        }

        // The button group gets a tall header only when no disclaimer group sits above it.
        items.AddRange(CreateCellsGroup(buttonItems, showTallHeader: disclaimerList.IsNullOrEmpty(), showHeaderSeparator: true));

        // The whole list is swapped in one call, so earlier cells are dropped on every rebuild
        // instead of being merged.
        Items.ReplaceWith(items);
    }

    /// <summary>
    /// The checks run in priority order and the first match wins. A missing local API matters only
    /// when devices are linked: with no devices and internet present, the result is empty, and the
    /// caller shows only the device-failure-unavailable text.
    /// </summary>
    private string GetDisclaimerMessage(bool isLocalApiAvailable, bool hasValidInternetConnection, bool userHasLinkedDevices)
    {
        if (!isLocalApiAvailable && userHasLinkedDevices && !hasValidInternetConnection)
        {
            return TxtLocalAndServerApiUnavailable;
        }

        if (!isLocalApiAvailable && userHasLinkedDevices)
        {
            return TxtLocalApiUnavailable;
        }

        if (!hasValidInternetConnection)
        {
            return TxtInternetUnavailable;
        }

        return string.Empty;
    }

    /// <summary>
    /// Unavailable items use the same light grey for both icon and title, so an item looks disabled
    /// as a whole.
    /// </summary>
    private Color GetAvailableIconColor(bool available)
    {
        return available ? SenseColors.BlueForeground : SenseColors.LightGreyBackground;
    }

    private Color GetAvailableTitleColor(bool available)
    {
        return available ? Colors.Black : SenseColors.LightGreyBackground;
    }

    #endregion

    #region Commands

    /// <summary>
    /// The cell's command is bound even when the cell is greyed, so the cached flags are checked
    /// again here and the tap does nothing unless both are true.
    /// </summary>
    private Task OnShowDeviceFailuresAsync()
    {
        if (_userHasLinkedDevices && _isLocalApiAvailable)
        {
            return NavigationService.NavigateAsync(NavigationUrls.SupportDeviceList);
        }
        else
        {
            return Task.CompletedTask;
        }
    }

    private Task OnShowFaqAsync()
    {
        return NavigationService.NavigateAsync(NavigationUrls.SupportFaq);
    }

    private Task OnContactIxdalinAsync()
    {
        if (_hasValidInternetConnection)
        {
            return Launcher.OpenAsync(_urlManager.GetContactIxdalinURL());
        }
        else
        {
            return Task.CompletedTask;
        }
    }

    private Task OnSeeIntroAgainAsync()
    {
        return NavigationService.NavigateAsync(NavigationUrls.Walkthrough);
    }

    private async Task OnGoToMyLioPortalAsync()
    {
        if (!_hasValidInternetConnection)
        {
            return;
        }
        // The installer flag is read from cache, and GetMyLioPortalUrl uses it to choose which
        // portal URL is shown and opened.
        var isInstaller = _userManager.GetIsInstallerFromCache();
        var url = _urlManager.GetMyLioPortalUrl(isInstaller);

        var result = await PageDialogService.DisplayAlertAsync(TxtVisitMyLioPortal, string.Format(TxtVisitMyLioPortalOptimalPerformance, url), TxtContinue, TxtCancel);
        if (result)
        {
            bool success = await Launcher.TryOpenAsync($"https://{url}");
            if (!success)
            {
                // TryOpenAsync reports failure as false instead of throwing, so the failure is
                // sent to HandleError with this code and no exception.
                HandleError(null, "E9403", null, null);
            }

        }
    }

    /// <summary>
    /// Enable debug logs on third title click
    /// </summary>
    private async void OnTitleClicked()
    {
        // Once the setting is on, taps are ignored and the counter stops moving. From off, taps
        // one and two only count; the third resets the counter, saves true and rebuilds the list
        // so the send-logs cell appears.
        if (_settingsManager.GetSettingValue(PreferenceConstants.ShowDebugLogs, false)) return;
        _supportTitleClicksCount++;
        if (_supportTitleClicksCount == 3)
        {
            _supportTitleClicksCount = 0;
            _settingsManager.SetSettingValue(PreferenceConstants.ShowDebugLogs, true);
            await ExecuteSafelyAsync(CreateItemsAsync);
        }
    }

    private Task OnSendLogs()
    {
        // Sending is possible only when the inherited logger is an AppLogger; any other logger
        // makes this command finish at once without doing anything.
        if (_logger is AppLogger shareableLogger)
        {
            return shareableLogger.SendEmail();
        }

        return Task.CompletedTask;
    }
    #endregion
}
