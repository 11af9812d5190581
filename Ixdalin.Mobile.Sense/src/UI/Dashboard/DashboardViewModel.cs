/*
 * Drives the dashboard page for the selected device: it shows the device's name and icon, a
 * current-status graph, per-sensor values, a tip banner, a device dropdown and a
 * ventilation-profile entry point. Reloads are started when the page appears, by a manual or
 * five-minute timed refresh, by connectivity events (several at once lead to one reload), by a
 * device switch and by ending an installation. Each reload resets the screen, picks the current
 * device, works out whether it can be reached through the server, the local API or both, and then
 * loads from those sources. The current device, the color class and the sensor infos are shared
 * with the manual-mode, history and profile child view models. Initialize reads the navigation
 * flags before the first load, and the timed refresh runs only while the page is visible.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Microsoft.Maui.ApplicationModel;
using Prism.AppModel;
using Prism.Commands;
using Prism.Common;
using Prism.Events;
using Prism.Navigation;
using Ixdalin.Mobile.Core.Logic.Managers;
using Ixdalin.Mobile.Core.Ui.Managers;
using Ixdalin.Mobile.Core.Ui.Managers.Interfaces;
using Ixdalin.Mobile.Core.Ui.Utils;
using Ixdalin.Mobile.Core.Ui.Utils.Loggers;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.IotData.Enums;
using Ixdalin.Mobile.Sdk.IotData.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Responses;
using Ixdalin.Mobile.Sense.Constants;
using Ixdalin.Mobile.Sense.DependencyContainers.Interfaces;
using Ixdalin.Mobile.Sense.Events;
using Ixdalin.Mobile.Sense.Extensions;
using Ixdalin.Mobile.Sense.Helpers;
using Ixdalin.Mobile.Sense.Logic.Devices.Enums;
using Ixdalin.Mobile.Sense.Logic.Devices.Shared.Ventilation;
using Ixdalin.Mobile.Sense.Logic.Enums;
using Ixdalin.Mobile.Sense.Logic.Events;
using Ixdalin.Mobile.Sense.Logic.Extensions;
using Ixdalin.Mobile.Sense.Logic.Managers;
using Ixdalin.Mobile.Sense.Logic.Managers.Devices.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Managers.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Models.Configuration;
using Ixdalin.Mobile.Sense.Logic.Models.Ventilation;
using Ixdalin.Mobile.Sense.Logic.Repositories.Interfaces;
using Ixdalin.Mobile.Sense.Managers;
using IPopupPageManager = Ixdalin.Mobile.Sense.Managers.IPopupPageManager;
using Ixdalin.Mobile.Sense.Managers.Interfaces;
using Ixdalin.Mobile.Sense.Models;
using Ixdalin.Mobile.Sense.Models.CellModels;
using Ixdalin.Mobile.Sense.Models.Enums;
using Ixdalin.Mobile.Sense.UI.Base;
using Serilog;

namespace Ixdalin.Mobile.Sense.UI.Dashboard;

/// <summary>
/// The Prism lifecycle interfaces split the work: Initialize reads the navigation flags,
/// OnNavigatedTo and OnNavigatedFrom add and remove the event subscriptions, and OnAppearing and
/// OnDisappearing start and stop the refresh cycle.
/// </summary>
public class DashboardViewModel : BaseViewModel, IPageLifecycleAware, IInitialize, INavigationAware, INavigatedAware
{
    private readonly ISettingsManager _settingsManager;
    private readonly IPopupPageManager _popupPageManager;
    private readonly IDeviceManager _deviceManager;
    private readonly IDeviceRepository _deviceRepository;
    private readonly IConnectivityManager _connectivityManager;
    private readonly IEventAggregator _eventAggregator;
    private readonly IFileManager _fileManager;
    private readonly IUnitsManager _unitsManager;
    private readonly IConnectionListener _connectionListener;
    private readonly IDeviceLocationManager _deviceLocationManager;
    private readonly ICityCacheManager _cityCacheManager;
    private readonly IReportManager _reportManager;
    private readonly IAnalyticsLogger _analyticsLogger;
    /// <summary>
    /// Each connectivity event adds one placeholder object to this queue. Only whether anything is
    /// queued matters, so a burst of events is drained at once and handled by a single reload.
    /// </summary>
    private readonly ConcurrentQueue<object> _connectionChangedQueue = new();
    /// <summary>
    /// Guards the running flag and the draining of the queue, so that only one handler task runs at
    /// a time.
    /// </summary>
    private readonly object _connectionChangedLock = new();
    /// <summary>
    /// Sensor infos pushed in by the history view model through SetSensorInfos. They give the step
    /// ranges used to classify each current-status value, and they stay null until that callback
    /// runs.
    /// </summary>
    private List<SensorInfo> _sensorsInfos;
    /// <summary>
    /// Pollution ranges built from the server's ticks for Sense devices. They are fetched before
    /// the main-thread update so the graph can use them straight away.
    /// </summary>
    private SensorInfo _pollutionSensorInfo;
    /// <summary>
    /// True until the first full refresh has completed. LoadOrRefreshDataAsync uses it to choose
    /// between a full reload and only starting the timer.
    /// </summary>
    private bool _isFirstLoad = true;
    /// <summary>
    /// Holds the local sensor load of the latest reload, so that the current-status button and
    /// SetSensorInfos can wait for it to finish.
    /// </summary>
    private Task _currentStatusTask;
    private Task _loadDashboardTipTask;
    private Task _deviceInformationTask;
    private Task _deviceDataTask;
    private Task _dropdownDataTask;
    private Task _loadVentilationProfileTask;
    /// <summary>
    /// Lets only one ReloadDashboardAsync run at a time, so overlapping triggers cannot interleave
    /// the reset and the device choice.
    /// </summary>
    private readonly SemaphoreSlim _dashboardReloadSemaphore = new(1, 1);
    /// <summary>
    /// Set while a queue-handling task is running. It is read and written only under
    /// _connectionChangedLock.
    /// </summary>
    private bool _isConnectionChangedQueueHandlingRunning = false;

    /// <summary>
    /// Comes from the navigation parameters. Together with missing internet it switches device
    /// selection to locally connected devices and the tip to the start-linking prompt.
    /// </summary>
    private bool _isWifiConfigSkipped;
    /// <summary>
    /// Blocks a second sensor-information popup until the first one reports that it has closed.
    /// </summary>
    private bool _isSensorInformationPopupShown;

    /// <summary>
    /// Exists only between OnAppearing and OnDisappearing or OnNavigatedFrom. While it is null,
    /// RefreshDataAsync returns without scheduling anything, so no timed reload runs for a hidden
    /// page.
    /// </summary>
    private CancellationTokenSource _cancellationTokenSource;

    private SubscriptionToken _connectivityChangedToken;
    private SubscriptionToken _setIsBusySubscriptionToken;

    /// <summary>
    /// Whether Wi-Fi SSID access was possible at the last OnAppearing. It is compared with the new
    /// check to detect a change in location permission.
    /// </summary>
    private bool _canAccessWifiSsid;
    /// <summary>
    /// Set when SSID access differs from the previous appearance, and cleared once a reload has
    /// rebuilt the device's connection info. While it is set, the next appearance does a full
    /// refresh.
    /// </summary>
    private bool _hasChangedLocationPermissions;

    /// <summary>
    /// The child view models are assigned through their properties, not their fields. This way the
    /// HistoryGraphsViewModel setter also hooks up the sensor-info callback.
    /// </summary>
    public DashboardViewModel(
        IBaseViewModelDependencyContainer dependencyContainer,
        ISettingsManager settingsManager,
        IDeviceRepository deviceRepository,
        IDeviceManager deviceManager,
        IConnectivityManager connectivityManager,
        IEventAggregator eventAggregator,
        IFileManager fileManager,
        IUnitsManager unitsManager,
        IConnectionListener connectionListener,
        IDeviceLocationManager deviceLocationManager,
        ICityCacheManager cityCacheManager,
        IReportManager reportManager,
        ManualModeViewModel manualModeViewModel,
        HistoryGraphsViewModel historyGraphsViewModel,
        VentilationProfileViewModel ventilationProfileViewModel,
        IAnalyticsLogger analyticsLogger) : base(dependencyContainer)
    {
        _popupPageManager = dependencyContainer.PopupPageManager;
        _settingsManager = settingsManager;
        _deviceRepository = deviceRepository;
        _deviceManager = deviceManager;
        _connectivityManager = connectivityManager;
        _eventAggregator = eventAggregator;
        _fileManager = fileManager;
        _unitsManager = unitsManager;
        _connectionListener = connectionListener;
        _deviceLocationManager = deviceLocationManager;
        _cityCacheManager = cityCacheManager;
        _reportManager = reportManager;
        _analyticsLogger = analyticsLogger;
        ManualModeViewModel = manualModeViewModel;
        HistoryGraphsViewModel = historyGraphsViewModel;
        VentilationProfileViewModel = ventilationProfileViewModel;

        CommandTipClicked = new LockedAsyncCommand(OnTipClickedAsync);
        CommandCurrentStatus = new LockedAsyncCommand(OnCurrentStatusAsync);
        CommandDropDown = new LockedAsyncCommand(OnDropDownAsync);
        CommandSelectTipAnswer = new LockedAsyncCommand<string>(OnSelectTipAnswerAsync);
        CommandCloseTipDetails = new LockedCommand(OnCloseTipDetails);
        // Refresh is a plain DelegateCommand with a can-execute check, so a pull to refresh is
        // refused while an overlay or the status panel is open.
        CommandRefreshData = new DelegateCommand(
            async () => await OnRefreshDataAsync(),
            CanExecuteRefreshData);
        CommandHideTip = new LockedCommand(OnHideTip);
        CommandSensorCurrentStatusInfo = new LockedCommand<SensorCurrentStatusCell>(OnSensorCurrentStatusInfo);
        CommandVentilationProfiles = new LockedAsyncCommand(OnVentilationProfilesAsync,
            CanOpenVentilationProfiles);
    }

    /// <summary>
    /// Each Txt property asks the translation manager again on every read, so bindings pick up
    /// whatever the manager returns at that moment.
    /// </summary>
    public string TxtNoInternet => I18NManager.Translate("dashboard_no_internet");
    public string TxtDeviceLostConnection => I18NManager.Translate("dashboard_device_lost_connection");
    public string TxtServerIssues => I18NManager.Translate("dashboard_server_issues");
    public string TxtNoData => I18NManager.Translate("dashboard_no_data");
    public string TxtCurrentStatus => I18NManager.Translate("dashboard_current_status");
    public string TxtTipDetails => I18NManager.Translate("dashboard_tip_details_title");
    /// <summary>
    /// ToUpper uses the current culture when it uppercases the translated label.
    /// </summary>
    public string TxtHide => I18NManager.Translate("dashboard_tip_hide").ToUpper();
    public string TxtCurrentStatusLastMeasurement => I18NManager.Translate("current_status_last_measurement");
    public string TxtCurrentStatusAgo => I18NManager.Translate("current_status_ago");
    public string TxtCurrentStatusMinutes => I18NManager.Translate("current_status_minutes");
    public string TxtCurrentStatusDays => I18NManager.Translate("current_status_days");
    public string TxtCurrentStatusHours => I18NManager.Translate("current_status_hours");
    public string TxtTipWifi => I18NManager.Translate("dashboard_tip_connect_wifi");
    public string TxtTipEndInstallation => I18NManager.Translate("dashboard_tip_end_installation");
    public string TxtTipWifiConfiguration => I18NManager.Translate("dashboard_tip_wifi_configuration");
    public string TxtTipWifiLinking => I18NManager.Translate("dashboard_tip_link_wifi");
    public string TxtVentilation => I18NManager.Translate("ventilation");
    public string TxtFeedbackResponse => I18NManager.Translate("dashboard_tip_thanks_for_feedback");

    public string TxtInitialisingTitle => I18NManager.Translate("dashboard_initialising_title");
    public string TxtInitialising => I18NManager.Translate("dashboard_initialising");
    public string TxtInitialisingDescription => I18NManager.Translate("dashboard_initialising_duration");

    /// <summary>
    /// IsInitialising has no change notification of its own. The code that sets it to true also
    /// raises ShowInitialising by hand so the binding updates.
    /// </summary>
    public bool ShowInitialising => IsInitialising && !IsBusy;
    public bool IsInitialising { get; set; } = false;

    /// <summary>
    /// Derived from the collection's contents, which does not raise a change for this name. Every
    /// place that changes SensorsCurrentStatuses raises ShowCurrentStatus itself.
    /// </summary>
    public bool ShowCurrentStatus => SensorsCurrentStatuses.Any();
    /// <summary>
    /// False when there is no current device, because the null-conditional comparisons then compare
    /// null with an enum member.
    /// </summary>
    public bool IsVentilationDevice => CurrentDevice?.Device.DeviceType == DeviceType.Waves ||
                                       CurrentDevice?.Device.DeviceType == DeviceType.HealthBoxGo;

    public bool DashboardTipIsError => DashboardTip?.Type == DashboardTipTypeEnum.Error;

    public bool DashboardTipActionAvailable =>
        DashboardTip?.Type != DashboardTipTypeEnum.Error ||
        (DashboardTip?.Type == DashboardTipTypeEnum.Normal &&
         !string.IsNullOrEmpty(DashboardTip?.Url) &&
         DashboardTip.ServerType == ServerTipTypeEnum.CallToAction);

    public ICommand CommandTipClicked { get; }
    public ICommand CommandCurrentStatus { get; }
    public ICommand CommandDropDown { get; }
    public ICommand CommandSelectTipAnswer { get; }
    public ICommand CommandCloseTipDetails { get; }
    public ICommand CommandRefreshData { get; }
    public ICommand CommandHideTip { get; }
    public ICommand CommandSensorCurrentStatusInfo { get; }
    public ICommand CommandVentilationProfiles { get; }

    private DashboardConnectivityEnum _dashboardState;

    /// <summary>
    /// Besides storing the value, the setter refreshes the two API flags that depend on it and
    /// re-evaluates the manual-mode button.
    /// </summary>
    public DashboardConnectivityEnum DashboardState
    {
        get => _dashboardState;
        set
        {
            SetProperty(ref _dashboardState, value);
            RaisePropertyChanged(nameof(HasLocalAPI));
            RaisePropertyChanged(nameof(HasServerAPI));
            UpdateManualModeButton();

            // The color class comes only from server graph data. A state with no server access
            // therefore drops it to Unknown, so a stale color is not shown.
            if (value is DashboardConnectivityEnum.None or DashboardConnectivityEnum.LocalAPI)
            {
                SensorColorType = SensorColorType.Unknown;
            }
        }
    }
    
    /// <summary>
    /// True for LocalAPI and ServerAndLocalAPI. It gates the local sensor, room-settings and
    /// ventilation-profile loads and the profile command.
    /// </summary>
    public bool HasLocalAPI => DashboardState is DashboardConnectivityEnum.LocalAPI or DashboardConnectivityEnum.ServerAndLocalAPI;
    
    public bool HasServerAPI =>
        DashboardState is DashboardConnectivityEnum.Server or DashboardConnectivityEnum.ServerAndLocalAPI;

    private bool _isInternetAvailable = false;
    public bool IsInternetAvailable
    {
        get => _isInternetAvailable;
        set
        {
            SetProperty(ref _isInternetAvailable, value);
            RaisePropertyChanged(nameof(EnableHistoryButton));
        }
    }

    private bool _isInstalling = false;

    public bool IsInstalling
    {
        get => _isInstalling;
        set
        {
            SetProperty(ref _isInstalling, value);
            RaisePropertyChanged(nameof(EnableHistoryButton));
        }
    }

    /// <summary>
    /// Worked example: when installing with internet, or not installing and offline, the history
    /// button stays disabled.
    /// </summary>
    public bool EnableHistoryButton => IsInternetAvailable && !IsInstalling;
    
    /// <summary>
    /// Not raised by the DashboardState setter. It is raised in the finally block of
    /// LoadAndUpdateCurrentDeviceInformationAsync once a reload has set the state.
    /// </summary>
    public string TxtBottomBarTitle
    {
        get
        {
            switch (DashboardState)
            {
                case DashboardConnectivityEnum.Server:
                case DashboardConnectivityEnum.LocalAPI:
                case DashboardConnectivityEnum.ServerAndLocalAPI:
                    return TxtCurrentStatus;

                case DashboardConnectivityEnum.None:
                default:
                    return TxtNoData;
            }
        }
    }

    private SensorColorType _sensorColorType = SensorColorType.Unknown;

    /// <summary>
    /// The value is also passed on to the profile view model, so both views show the same color
    /// class.
    /// </summary>
    public SensorColorType SensorColorType
    {
        get => _sensorColorType;
        set
        {
            SetProperty(ref _sensorColorType, value);
            VentilationProfileViewModel.SensorColorType = value;
        }
    }

    private IDevice _currentDevice;

    /// <summary>
    /// Every change of device is pushed into all three child view models, so they always act on the
    /// device the dashboard shows.
    /// </summary>
    public IDevice CurrentDevice
    {
        get => _currentDevice;
        set
        {
            SetProperty(ref _currentDevice, value);
            ManualModeViewModel.CurrentDevice = _currentDevice;
            HistoryGraphsViewModel.CurrentDevice = _currentDevice;
            VentilationProfileViewModel.CurrentDevice = _currentDevice;
        }
    }

    private List<IDevice> _devices;

    /// <summary>
    /// Assigning a non-empty list selects its first device right away. The reload code may then
    /// replace that choice with the stored selection.
    /// </summary>
    public List<IDevice> Devices
    {
        get => _devices;
        set
        {
            SetProperty(ref _devices, value);

            if (!value.IsNullOrEmpty())
            {
                CurrentDevice = value.First();
            }
        }
    }


    private string _txtCurrentDeviceName;

    public string TxtCurrentDeviceName
    {
        get => _txtCurrentDeviceName;
        set { SetProperty(ref _txtCurrentDeviceName, value); }
    }

    private string _txtCurrentDeviceIcon;

    public string TxtCurrentDeviceIcon
    {
        get => _txtCurrentDeviceIcon;
        set { SetProperty(ref _txtCurrentDeviceIcon, value); }
    }

    private string _txtMessage;

    public string TxtMessage
    {
        get => _txtMessage;
        set { SetProperty(ref _txtMessage, value); }
    }

    private bool _showDropDownButton;

    public bool ShowDropDownButton
    {
        get => _showDropDownButton;
        set { SetProperty(ref _showDropDownButton, value); }
    }

    private bool _showProfileButton;

    public bool ShowProfileButton
    {
        get => _showProfileButton;
        set { SetProperty(ref _showProfileButton, value); }
    }

    private DashboardTip _dashboardTip;

    public DashboardTip DashboardTip
    {
        get => _dashboardTip;
        set
        {
            SetProperty(ref _dashboardTip, value);
            RaisePropertyChanged(nameof(DashboardTipIsError));
            RaisePropertyChanged(nameof(DashboardTipActionAvailable));
        }
    }

    private bool _showDashboardTip;

    public bool ShowDashboardTip
    {
        get => _showDashboardTip;
        set { SetProperty(ref _showDashboardTip, value); }
    }

    private bool _showTipDetails;

    public bool ShowTipDetails
    {
        get => _showTipDetails;
        set { SetProperty(ref _showTipDetails, value); }
    }

    private CurrentStatusData _currentStatusData;

    public CurrentStatusData CurrentStatusData
    {
        get => _currentStatusData;
        set
        {
            SetProperty(ref _currentStatusData, value);
            RaisePropertyChanged(nameof(CurrentSensorLastMeasurementTimeText));
        }
    }

    private GraphDataModel _graphData;

    public GraphDataModel GraphData
    {
        get => _graphData;
        set { SetProperty(ref _graphData, value); }
    }

    /// <summary>
    /// Holds the current-status cells. Reloads change its contents through Clear and ReplaceWith
    /// and do not replace the collection.
    /// </summary>
    private CustomIxdalinObservableCollection<SensorCurrentStatusCell> _sensorsCurrentStatuses = new();

    public CustomIxdalinObservableCollection<SensorCurrentStatusCell> SensorsCurrentStatuses
    {
        get => _sensorsCurrentStatuses;
        set { SetProperty(ref _sensorsCurrentStatuses, value); }
    }

    private bool _showCurrentSensorsStatuses;

    public bool ShowCurrentSensorsStatuses
    {
        get => _showCurrentSensorsStatuses;
        set { SetProperty(ref _showCurrentSensorsStatuses, value); }
    }

    private bool _showCurrentSensorsStatusesTime;

    public bool ShowCurrentSensorsStatusesTime
    {
        get => _showCurrentSensorsStatusesTime;
        set { SetProperty(ref _showCurrentSensorsStatusesTime, value); }
    }

    /// <summary>
    /// Turns the UTC time of the last measurement into an age in the largest whole unit. For
    /// example, 90 minutes gives TotalDays 0.06, which becomes 0, and TotalHours 1.5, which becomes
    /// 1, so the text reads with 1 and the hours word. It is null when there is no status data.
    /// </summary>
    public string CurrentSensorLastMeasurementTimeText
    {
        get
        {
            if (CurrentStatusData == null)
                return null;

            int time;
            string postfix;

            // The measurement time is converted from UTC to local time before it is compared with
            // the local current time.
            var DateTime = TimeZoneInfo.ConvertTimeFromUtc(CurrentStatusData.DateTime, TimeZoneInfo.Local);
            var difference = DateTime.Now.Subtract(DateTime);

            // Casting to int drops the fraction, so 23 hours 59 minutes still counts in hours, and
            // under a minute gives 0 minutes.
            if ((int)difference.TotalDays > 0)
            {
                time = (int)difference.TotalDays;
                postfix = TxtCurrentStatusDays;
            }
            else if ((int)difference.TotalHours > 0)
            {
                time = (int)difference.TotalHours;
                postfix = TxtCurrentStatusHours;
            }
            else
            {
                time = (int)difference.TotalMinutes;
                postfix = TxtCurrentStatusMinutes;
            }

            return $"{TxtCurrentStatusLastMeasurement} {time} {postfix} {TxtCurrentStatusAgo}";
        }
    }

    private ManualModeViewModel _manualModeViewModel;

    public ManualModeViewModel ManualModeViewModel
    {
        get => _manualModeViewModel;
        set { SetProperty(ref _manualModeViewModel, value); }
    }

    private HistoryGraphsViewModel _historyGraphsViewModel;

    /// <summary>
    /// The setter registers a callback on the history view model. When that view model loads sensor
    /// infos, they reach SetSensorInfos here and update the ranges and cells.
    /// </summary>
    public HistoryGraphsViewModel HistoryGraphsViewModel
    {
        get => _historyGraphsViewModel;
        set
        {
            SetProperty(ref _historyGraphsViewModel, value);
            _historyGraphsViewModel.SetSensorInfos = sensorInfos => SetSensorInfos(sensorInfos);
        }
    }

    private VentilationProfileViewModel _ventilationProfileViewModel;

    public VentilationProfileViewModel VentilationProfileViewModel
    {
        get => _ventilationProfileViewModel;
        set { SetProperty(ref _ventilationProfileViewModel, value); }
    }

    #region Prism Overrides

    /// <summary>
    /// Runs once before the page appears. It stores the installing and skipped-Wi-Fi flags from
    /// navigation, starts the connection listener with the phone SSID provider, and clears the
    /// device-configuring preference.
    /// </summary>
    public void Initialize(INavigationParameters parameters)
    {
        IsInstalling = parameters.GetValue<bool>(NavigationUrlParameters.IsInstalling);
        _isWifiConfigSkipped = parameters.GetValue<bool>(NavigationUrlParameters.HasSkippedWifi);
        _connectionListener.StartListeningToChanges(WifiConnectionHelper.GetPhoneWifiSsidAsync);
        _settingsManager.SetSettingValue(PreferenceConstants.IsConfiguringDevice, false);
    }

    /// <summary>
    /// Subscribes to device-service updates and to busy-state requests while the page is in the
    /// navigation stack. The tokens are kept so that OnNavigatedFrom can unsubscribe exactly these
    /// handlers.
    /// </summary>
    public void OnNavigatedTo(INavigationParameters parameters)
    {
        _connectivityChangedToken = _eventAggregator.GetEvent<DeviceServicesUpdated>().Subscribe(OnConnectivityChanged);
        _setIsBusySubscriptionToken = _eventAggregator.GetEvent<SetIsBusyEvent>().Subscribe(OnSetIsBusy);
    }

    /// <summary>
    /// Cancels any pending timed refresh before it drops the token source, then removes both
    /// subscriptions.
    /// </summary>
    public void OnNavigatedFrom(INavigationParameters parameters)
    {
        _cancellationTokenSource?.Cancel();
        _cancellationTokenSource?.Dispose();
        _cancellationTokenSource = null;
        _eventAggregator.GetEvent<DeviceServicesUpdated>().Unsubscribe(_connectivityChangedToken);
        _eventAggregator.GetEvent<SetIsBusyEvent>().Unsubscribe(_setIsBusySubscriptionToken);
    }

    /// <summary>
    /// Runs on every appearance as an async void lifecycle hook. It restarts the listener, marks
    /// Home in the menu, creates a new token source for the refresh cycle, and then decides how
    /// much to load.
    /// </summary>
    public async void OnAppearing()
    {
        _connectionListener.StartListeningToChanges(WifiConnectionHelper.GetPhoneWifiSsidAsync);
        _eventAggregator.GetEvent<MenuChangedEvent>().Publish(MenuItemEnum.Home);

        // A new source is created on each appearance because OnDisappearing disposes of the
        // previous one and sets it to null.
        _cancellationTokenSource = new CancellationTokenSource();

        var canAccessWifiSsid = await CanAccessWifiSsid(_deviceLocationManager);
        // Compares with the value saved on the previous appearance. For example, if location
        // access was granted in system settings while away, false becomes true and the flag forces
        // a full refresh.
        _hasChangedLocationPermissions = _canAccessWifiSsid != canAccessWifiSsid;

        // Not awaited, so the location prompt below can show while the dashboard loads.
        LoadOrRefreshDataAsync().Forget();

        // The location check runs only on the first appearance and only when SSID access is
        // missing.
        if (_isFirstLoad && !canAccessWifiSsid)
            await IsLocationAccessible(_deviceLocationManager);

        // Saved after the prompt so the next appearance compares against this check.
        _canAccessWifiSsid = canAccessWifiSsid;
    }

    public void OnDisappearing()
    {
        _cancellationTokenSource?.Cancel();
        _cancellationTokenSource?.Dispose();
        _cancellationTokenSource = null;
    }

    /// <summary>
    /// A full refresh (reload plus a new timer) runs on the first appearance or after a permission
    /// change. Otherwise only the five-minute cycle is restarted and the shown data is kept.
    /// _isFirstLoad is cleared only after the full refresh has finished.
    /// </summary>
    private async Task LoadOrRefreshDataAsync()
    {
        if (_isFirstLoad || _hasChangedLocationPermissions)
        {
            await OnRefreshDataAsync();
            _isFirstLoad = false;
        }
        else
        {
            await RefreshDataAsync();
        }
    }
    #endregion

    #region Load data

    /// <summary>
    /// Event handler for device-service updates. It only records that something changed and lets
    /// the queue handler decide whether a reload is needed.
    /// </summary>
    private void OnConnectivityChanged()
    {
        _connectionChangedQueue.Enqueue(new object());
        TryRunConnectionChangedQueueHandling();
    }

    /// <summary>
    /// Starts at most one background handler. A call made while one runs just returns, because its
    /// queued item will be drained by the running handler's next pass.
    /// </summary>
    private void TryRunConnectionChangedQueueHandling()
    {
        lock (_connectionChangedLock)
        {
            if (_isConnectionChangedQueueHandlingRunning)
            {
                return;
            }

            _isConnectionChangedQueueHandlingRunning = true;
        }

        // The handler empties the whole queue, reloads once, clears the running flag and then
        // calls itself again. Events that arrived during the reload trigger exactly one more
        // reload; for example, three events during a reload lead to one follow-up.
        Task.Run(async () =>
        {
            try
            {
                object lastItem = null;

                // Draining under the lock means items added after this point are left for the next
                // pass.
                lock (_connectionChangedLock)
                {
                    while (_connectionChangedQueue.TryDequeue(out var item))
                    {
                        lastItem = item;
                    }

                    // An empty queue means a previous pass already handled everything. The finally
                    // block clears the flag and the lambda ends without a further pass.
                    if (lastItem == null)
                    {
                        return;
                    }
                }

                await ReloadAfterConnectivityChanged();
            }
            finally
            {
                lock (_connectionChangedLock)
                {
                    _isConnectionChangedQueueHandlingRunning = false;
                }
            }

            // Called after the flag is cleared, so this call can claim the flag again if new items
            // are waiting.
            TryRunConnectionChangedQueueHandling();
        }).Forget();
    }

    private Task ReloadAfterConnectivityChanged()
    {
        return ReloadDashboardAsync(showLoading: true);
    }

    /// <summary>
    /// Lets other parts of the app set this page's busy overlay through SetIsBusyEvent.
    /// </summary>
    private void OnSetIsBusy(bool isBusy)
    {
        IsBusy = isBusy;
    }

    /// <summary>
    /// Resets the dashboard, picks the current device, builds its connection info, then starts the
    /// tip, info, data, dropdown and profile loads. Only the reset, the device choice and the
    /// connection setup run inside the semaphore; the tip load is started in the background, while the
    /// info, data, dropdown and profile loads are awaited, so they finish before the next reload begins.
    /// </summary>
    private async Task ReloadDashboardAsync(bool showLoading = false)
    {
        try
        {
            // Waiting here makes concurrent callers, such as the queue handler, the timer or a
            // manual refresh, run their reloads one after another.
            await _dashboardReloadSemaphore.WaitAsync();

            await Task.Run(async () =>
            {
                #region Reset

                // The reset clears what belonged to the previous device. Setting DashboardState to
                // None also sets the color class to Unknown through its setter.
                TxtCurrentDeviceName = String.Empty;
                TxtCurrentDeviceIcon = String.Empty;
                DashboardState = DashboardConnectivityEnum.None;
                ShowDropDownButton = false;
                ShowProfileButton = false;
                IsInitialising = false;
                SensorsCurrentStatuses.Clear();
                RaisePropertyChanged(nameof(ShowCurrentStatus));
                UpdateManualModeButton();
                GraphData = null;

                #endregion

                #region Load and filter devices.

                // Uses locally connected devices while installing, or when Wi-Fi setup was skipped
                // and there is no internet. In all other cases it uses the devices linked to the
                // user.
                if (IsInstalling || (_isWifiConfigSkipped && !IsInternetAvailable))
                {
                    Devices = _deviceRepository.GetDevices(DeviceOriginEnum.LocalConnection);

                    if (!Devices.IsNullOrEmpty())
                    {
                        if (IsInstalling || (_isWifiConfigSkipped && !IsInternetAvailable))
                        {
                            // Requires the SelectedDeviceId setting to hold a valid GUID string,
                            // because new Guid throws for a null or malformed string. If no device
                            // matches, CurrentDevice becomes null and the state falls to None.
                            var currentDeviceIdString = _settingsManager.GetSettingValue<string>(PreferenceConstants.SelectedDeviceId);
                            var currentDeviceId = new Guid(currentDeviceIdString);
                            CurrentDevice = Devices.FirstOrDefault(x => x.Device.DeviceId.Equals(currentDeviceId));
                        }
                    }
                }
                else
                {
                    Devices = _deviceRepository.GetDevices(DeviceOriginEnum.LinkedToUser);

                    if (!Devices.IsNullOrEmpty())
                    {
                        // The stored dashboard selection matters only with several devices. With
                        // one device that device is used and the dropdown stays hidden.
                        if (Devices.Count > 1)
                        {
                            var currentDeviceIdString =
                                _settingsManager.GetSettingValue<string>(PreferenceConstants
                                    .DashboardSelectedDeviceId);
                            Guid? currentDeviceId = default;

                            if (!string.IsNullOrEmpty(currentDeviceIdString))
                            {
                                currentDeviceId = new Guid(currentDeviceIdString);
                            }

                            if (currentDeviceId != null)
                            {
                                CurrentDevice = Devices.FirstOrDefault(x => x.Device.DeviceId.Equals(currentDeviceId));
                            }

                            // Falls back to the first device when the stored id no longer matches
                            // any linked device, for example after that device was removed.
                            if (CurrentDevice == null)
                            {
                                CurrentDevice = Devices.First();
                            }

                            ShowDropDownButton = true;
                        }
                        else
                        {
                            CurrentDevice = Devices.First();
                            ShowDropDownButton = false;
                        }
                    }
                }

                #endregion

                #region Devices

                if (CurrentDevice?.Device != null)
                {
                    ShowProfileButton = IsVentilationDevice;
                    // Saves the chosen device so that the next reload, and the dropdown, start
                    // from it.
                    _settingsManager.SetSettingValue(PreferenceConstants.DashboardSelectedDeviceId,
                        CurrentDevice.Device.DeviceId.ToString());

                    if (!IsInstalling)
                    {
                        // Connection info is skipped during installation. Otherwise it is built
                        // before UpdateConnectivityState, which reads the device's Connectivity.
                        await _deviceManager.CreateConnectionInfoForDeviceAsync(CurrentDevice.Id,
                            WifiConnectionHelper.GetPhoneWifiSsidAsync);
                    }

                    // The rebuilt connection info reflects the current permissions, so the pending
                    // permission change counts as handled.
                    _hasChangedLocationPermissions = false;
                }

                UpdateConnectivityState();

                // The tip load is fire-and-forget; it starts once the connectivity state is known,
                // as it reads DashboardState (the local API Wi-Fi check) and the internet state.
                _ = Task.Run(async () =>
                {
                    await LoadDashboardTipAsync();
                });

                #endregion

                await Task.Run(async () =>
                {
                    #region Info

                    // The device info is awaited before the other loads start. Its finally block
                    // updates the bottom bar title and status flags, which must be in place before
                    // the data loads.
                    _deviceInformationTask = LoadAndUpdateCurrentDeviceInformationAsync();
                    await _deviceInformationTask;

                    #endregion

                    // The three loads run in parallel and are awaited together; the stored tasks
                    // let other handlers wait on them as well.
                    await Task.WhenAll(Task.Run(async () =>
                    {
                        #region Device

                        _deviceDataTask = LoadAndUpdateDeviceDataAsync();
                        await _deviceDataTask;

                        #endregion
                    }), Task.Run(async () =>
                    {
                        #region Dropdown info

                        _dropdownDataTask = LoadDropdownInfoAsync();
                        await _dropdownDataTask;

                        #endregion
                    }), Task.Run(async () =>
                    {
                        #region Ventilation Profile

                        _loadVentilationProfileTask = LoadVentilationProfileAsync();
                        await _loadVentilationProfileTask;

                        #endregion
                    }));
                }).ContinueWith(t =>
                {
                    // Load errors are logged here, so they do not reach the reload callers.
                    if (t.IsFaulted)
                    {
                        _analyticsLogger.TrackError(t.Exception);
                    }
                });
            });
        }
        finally
        {
            // The semaphore is released after the awaited loads and their error logging are done,
            // so the next reload starts from a finished state.
            _dashboardReloadSemaphore.Release();
        }
    }

    /// <summary>
    /// Picks the device name from the cheapest source that works. Cached name plus warranty number
    /// skips any request. With internet, server details fill both caches. With only local access,
    /// the local name and icon are read from the device.
    /// </summary>
    private async Task LoadAndUpdateCurrentDeviceInformationAsync()
    {
        DeviceDetails deviceDetails;

        try
        {
            // Both cached values are needed. A cached name without a warranty number still goes to
            // the server, so the warranty number gets filled.
            if (!string.IsNullOrEmpty(CurrentDevice.CachedDeviceName)
                                    && !string.IsNullOrEmpty(CurrentDevice.Device.WarrantyNumber))
            {
                TxtCurrentDeviceName = CurrentDevice.CachedDeviceName;
                return;
            }

            // Reads the field directly. UpdateConnectivityState has set it just before this method
            // is called.
            if (_isInternetAvailable)
            {
                var deviceDetailsResponse = await _currentDevice.DashboardManager.GetDeviceDetailsAsync();

                if (deviceDetailsResponse.IsSuccess && (deviceDetails = deviceDetailsResponse.Result) != null)
                {
                    CurrentDevice.CachedDeviceName = deviceDetails.Name;
                    CurrentDevice.Device.WarrantyNumber = deviceDetails.WarrantyNumber;
                    TxtCurrentDeviceName = deviceDetails.Name;
                }
                else
                {
                    TxtCurrentDeviceName = CurrentDevice.CachedDeviceName;
                }
            }
            else if (DashboardState == DashboardConnectivityEnum.LocalAPI ||
                     DashboardState == DashboardConnectivityEnum.ServerAndLocalAPI)
            {
                // With neither internet nor a local API, the name stays empty as set by the reset.
                await LoadLocalDeviceNameAndIcon();
            }
        }
        finally
        {
            // Runs on every path, including the early return, so the bindings that depend on
            // DashboardState and the status cells are refreshed.
            RaisePropertyChanged(nameof(TxtBottomBarTitle));
            RaisePropertyChanged(nameof(ShowCurrentStatus));
            UpdateManualModeButton();
        }
    }

    /// <summary>
    /// The name and icon requests run one after the other. Each result is applied on its own, so a
    /// failed icon request still keeps a successfully read name.
    /// </summary>
    private async Task LoadLocalDeviceNameAndIcon()
    {
        string deviceName, deviceIcon;

        var name = await _currentDevice?.DashboardManager.GetLocalDeviceNameAsync();
        var icon = await _currentDevice?.DashboardManager.GetLocalDeviceIconAsync();

        if (name.IsSuccess && (deviceName = name.Result) != null)
        {
            _currentDevice.CachedDeviceName = deviceName;
            TxtCurrentDeviceName = deviceName;
        }

        if (icon.IsSuccess && (deviceIcon = icon.Result) != null)
        {
            _currentDevice.CachedDeviceIcon = deviceIcon;
            TxtCurrentDeviceIcon = deviceIcon;
        }
    }

    /// <summary>
    /// The server graph request runs on the calling thread, but all UI updates are queued to the
    /// main thread. The steps after the queued block (room settings, history loads, local status)
    /// do not wait for it to run.
    /// </summary>
    private async Task LoadAndUpdateDeviceDataAsync()
    {
        if (IsInternetAvailable)
        {
            var graphData = await CurrentDevice.DashboardManager.GetDeviceGraphDataAsync();

            // Only Sense devices need the ticks request. Its result is stored in
            // _pollutionSensorInfo before the main-thread block reads it.
            if (CurrentDevice.Device.DeviceType == DeviceType.Sense)
            {
                _pollutionSensorInfo = await GetPollutionSensorInfo();
            }

            MainThread.BeginInvokeOnMainThread(() =>
            {
                // Three outcomes: status data present fills the graph, color and cells; a device
                // still initialising shows the initialising panel; anything else shows the
                // server's message and clears the cells.
                if (graphData.IsSuccess && graphData.Result?.CurrentStatusData != null)
                {
                    CurrentStatusData = graphData.Result.CurrentStatusData;
                    // The room type's description is used as the icon and is cached on the device,
                    // so the dropdown can show it later.
                    CurrentDevice.CachedDeviceIcon = CurrentStatusData.RoomType.GetDescription();
                    TxtCurrentDeviceIcon = CurrentDevice.CachedDeviceIcon;

                    DeviceGraphDataDetails ventilationGraphDataDetails;
                    SensorCurrentStatus ventilationRoomCurrentStatus;

                    DeviceGraphDataDetails pollutionGraphDataDetails;
                    SensorCurrentStatus pollutionRoomCurrentStatus;

                    switch (CurrentDevice.Device.DeviceType)
                    {
                        case DeviceType.Waves or DeviceType.HealthBoxGo:

                            // Ventilation devices graph the airflow series, and their current
                            // airflow value also sets the manual-mode percentage.
                            ventilationGraphDataDetails = graphData.Result.Data
                                .FirstOrDefault(x => x.Item1 == SensorType.Airflow).Item2;

                            ventilationRoomCurrentStatus = CurrentStatusData.SensorData
                                .FirstOrDefault(x => x.Item1 == SensorType.Airflow).Item2;

                            if (ventilationGraphDataDetails != null &&
                                ventilationGraphDataDetails.ColorType != null)
                            {
                                SensorColorType = (SensorColorType)ventilationGraphDataDetails.ColorType;
                            }

                            TxtMessage = ventilationGraphDataDetails?.Message;

                            if (ventilationRoomCurrentStatus?.Value != null)
                            {
                                // The cast to int truncates, so an airflow of 47.8 gives 47
                                // percent.
                                ManualModeViewModel.CurrentManualModePercentage =
                                    (int)ventilationRoomCurrentStatus?.Value!;
                            }

                            GraphData = new GraphDataModel()
                            {
                                SensorType = SensorType.Airflow,
                                Name = TxtVentilation,
                                Entries = ventilationGraphDataDetails?.Values,
                                CurrentValue = (float)(ventilationRoomCurrentStatus?.Value).GetValueOrDefault(),
                                // No sensor info here, keep default
                                DeviceType = CurrentDevice.Device.DeviceType,
                            };

                            break;

                        // Sense devices graph the pollution series with ranges from the ticks.
                        // Their current value is the last point of the graph series, not the
                        // status entry.
                        case DeviceType.Sense:
                            pollutionGraphDataDetails = graphData.Result.Data
                                .FirstOrDefault(x => x.Item1 == SensorType.Pollution).Item2;

                            pollutionRoomCurrentStatus = CurrentStatusData.SensorData
                                .FirstOrDefault(x => x.Item1 == SensorType.Pollution).Item2;

                            if (pollutionGraphDataDetails != null && pollutionGraphDataDetails.ColorType != null)
                            {
                                SensorColorType = (SensorColorType)pollutionGraphDataDetails.ColorType;
                            }

                            TxtMessage = pollutionGraphDataDetails?.Message;

                            // Sorted by lower margin so that the ranges are in ascending order in
                            // the graph. OrderBy places steps with a null lower margin first.
                            SortSensorInfoSteps(_pollutionSensorInfo);

                            GraphData = new GraphDataModel()
                            {
                                SensorType = SensorType.Pollution,
                                Name = TxtVentilation,
                                Entries = pollutionGraphDataDetails?.Values,
                                CurrentValue = (float)(pollutionGraphDataDetails?.Values?.LastOrDefault()?.Value).GetValueOrDefault(0),
                                SensorInfo = _pollutionSensorInfo,
                                DeviceType = CurrentDevice.Device.DeviceType,
                            };

                            break;
                    }

                    // Rebuilds the status cells from the new CurrentStatusData and any sensor
                    // infos already received.
                    UpdateCurrentStatusCellsFromServerInfo();
                }
                else if (CurrentDevice.DashboardManager.IsDeviceInitialising())
                {
                    TxtMessage = TxtInitialisingTitle;
                    TxtCurrentDeviceIcon = CurrentDevice.CachedDeviceIcon;
                    IsInitialising = true;
                    RaisePropertyChanged(nameof(ShowCurrentStatus));
                    RaisePropertyChanged(nameof(ShowInitialising));
                    SensorColorType = SensorColorType.Unknown;

                    // While initialising, local sensors and a missing icon are loaded in the
                    // background without being awaited. They fill the panel as soon as the device
                    // answers.
                    if (HasLocalAPI)
                    {
                        _ = LoadLocalSensorInfo();

                        if (TxtCurrentDeviceIcon == null)
                        {
                            _ = LoadLocalDeviceNameAndIcon();
                        }
                    }
                }
                else
                {
                    // With no status data and no initialisation, the server's message is shown.
                    // The cached icon is kept so the header still shows the device.
                    TxtCurrentDeviceIcon = CurrentDevice.CachedDeviceIcon;
                    TxtMessage = graphData.Message;
                    SensorsCurrentStatuses.Clear();
                    RaisePropertyChanged(nameof(ShowCurrentStatus));
                    UpdateManualModeButton();
                }
            });
        }

        // Room settings are loaded for ventilation devices whenever local access exists, whether
        // or not internet is available.
        if (HasLocalAPI)
        {
            switch (CurrentDevice.Device.DeviceType)
            {
                case DeviceType.Waves:
                case DeviceType.HealthBoxGo:
                    Task.Run(ManualModeViewModel.LoadRoomSettingsAsync).Forget();
                    break;
            }
        }

        // History loads need the server, so they start only with internet. Their sensor infos
        // later come back through SetSensorInfos.
        if (IsInternetAvailable)
        {
            HistoryGraphsViewModel.StartLoadHistoryDayData();
            HistoryGraphsViewModel.StartLoadHistoryWeekData();
        }

        // The stored task lets the current-status button and SetSensorInfos wait for the local
        // sensor read.
        _currentStatusTask = LoadCurrentStatusAsync();
    }

    /// <summary>
    /// Builds one cell per sensor in the server status. Each value is classified against its
    /// sensor's step ranges, converted or rounded for display, and the cells replace the collection
    /// in one go.
    /// </summary>
    private void UpdateCurrentStatusCellsFromServerInfo()
    {
        var sensorsCurrentStatusesCells = new List<SensorCurrentStatusCell>();

        if (CurrentStatusData != null &&
            !CurrentStatusData.SensorData.IsNullOrEmpty())
        {
            foreach (var sensor in CurrentStatusData.SensorData)
            {
                SensorType sensorEnum = sensor.Item1;

                // Works on a deep copy, so the unit conversion and rounding below never change the
                // values held in CurrentStatusData.
                var sensorStatus = sensor.Item2.DeepCopyJson();
                SensorInfoStep roundedSensorInfoStep = null;

                // Without sensor infos the cells are built with no step. They are rebuilt with
                // steps once SetSensorInfos has run.
                if (!_sensorsInfos.IsNullOrEmpty())
                {
                    var sensorInfo = _sensorsInfos
                        .OfType<SensorInfo>()
                        .FirstOrDefault(x => x.Type == sensor.Item1);

                    if (sensorInfo?.SensorInfoSteps != null)
                    {
                        // The step is matched against the raw server value, before conversion.
                        // Both margins make a closed range, a missing lower margin means up to the
                        // upper one, and a missing upper margin means from the lower one. For
                        // example, with steps 0 to 50, 51 to 100 and 101 upward, the value 120
                        // falls in the third. A value with no match leaves the step null.
                        roundedSensorInfoStep = sensorInfo.SensorInfoSteps.Find(x =>
                        {
                            if (x.LowerMargin != null && sensorStatus.Value >= x.LowerMargin &&
                                x.UpperMargin != null && sensorStatus.Value <= x.UpperMargin)
                            {
                                return true;
                            }

                            if (x.LowerMargin == null && x.UpperMargin != null && sensorStatus.Value <= x.UpperMargin)
                            {
                                return true;
                            }

                            if (x.LowerMargin != null && sensorStatus.Value >= x.LowerMargin &&
                                x.UpperMargin == null)
                            {
                                return true;
                            }

                            return false;
                        });
                    }
                }

                // A null value skips formatting and gives a cell without a number.
                if (sensorStatus.Value != null)
                {
                    switch (sensor.Item1)
                    {
                        case SensorType.Temperature:
                            // The value is treated as Celsius, converted to the preferred unit and
                            // rounded to one decimal. The converted unit replaces the one the
                            // server sent.
                            var expectedTemperatureType = _unitsManager.GetPreferredUnitTypeTemperature();
                            var temperatureSensorValue = expectedTemperatureType.Cast(
                                    (Ixdalin.Mobile.Sense.Logic.Models.Units.Temperature.Celsius)
                                    (sensorStatus.Value!.GetValueOrDefault())) as
                                Logic.Models.Units.CustomUnit;

                            // Math.Round uses banker's rounding by default: 21.46 gives 21.5 and
                            // 21.25 gives 21.2.
                            sensorStatus.Value = Math.Round(temperatureSensorValue!.Value, 1);
                            sensorStatus.Unit = temperatureSensorValue.Unit;
                            break;

                        default:
                            // Other sensors are rounded to whole numbers with midpoints going to
                            // the even number, so 412.5 gives 412 and 413.5 gives 414.
                            sensorStatus.Value = Math.Round(sensorStatus.Value!.Value);
                            break;
                    }
                }

                sensorsCurrentStatusesCells.Add(new SensorCurrentStatusCell
                {
                    Title = sensor.Item2.Title,
                    Subtitle = sensor.Item2.SubTitle,
                    SensorType = sensorEnum,
                    SensorStatus = sensorStatus,
                    CommandOnClick = CommandSensorCurrentStatusInfo,
                    SensorInfoStep = roundedSensorInfoStep
                });
            }
        }

        // The contents are replaced in place, and ShowCurrentStatus is raised because it depends
        // on them.
        SensorsCurrentStatuses.ReplaceWith(sensorsCurrentStatusesCells);
        RaisePropertyChanged(nameof(ShowCurrentStatus));
        UpdateManualModeButton();
    }

    /// <summary>
    /// Local sensor values are read only when the state is exactly LocalAPI. With server access the
    /// server status already supplies the cells, and without any access there is nothing to read.
    /// </summary>
    private Task LoadCurrentStatusAsync()
    {
        switch (DashboardState)
        {
            case DashboardConnectivityEnum.LocalAPI:
                return LoadLocalSensorInfo();

            default:
                return Task.CompletedTask;
        }
    }

    /// <summary>
    /// Reads the sensor list from the device's local API and builds cells from the raw parameter
    /// strings. Any failure, including a value that cannot be parsed, is logged, and the cells from
    /// before are left as they were.
    /// </summary>
    private async Task LoadLocalSensorInfo()
    {
        List<SensorInfoResponse> sensors;

        try
        {
            var sensorinfo = await 
                CurrentDevice.DashboardManager.GetSensorInfoListAsync();

            if (sensorinfo.IsSuccess && (sensors = sensorinfo.Result) != null)
            {
                var sensorsCurrentStatusesCells = new List<SensorCurrentStatusCell>();

                foreach (var sensor in sensors)
                {
                    SensorInfoStep sensorInfoStep = null;
                    // Null when the sensor's parameter dictionary has no entry under this sensor
                    // type's parameter name.
                    var parameter = GetValueWithUnitForSensor(sensor);

                    float? value = null;
                    
                    if (parameter != null && !string.IsNullOrEmpty(parameter.Value.sensorValue))
                    {
                        // Values are parsed with the invariant culture, so a decimal point is
                        // expected. A string like "12,5" throws and ends the whole read in the
                        // catch.
                        value = float.Parse(parameter.Value.sensorValue, CultureInfo.InvariantCulture);
                    }
                    
                    if (!_sensorsInfos.IsNullOrEmpty() && value != null)
                    {
                        var info = _sensorsInfos
                            .OfType<SensorInfo>()
                            .FirstOrDefault(x => x.Type == sensor.GetSensorTypeEnum());

                        if (info?.SensorInfoSteps != null)
                        {
                            // Unlike the server path, a step matches here only when both margins
                            // are set and enclose the value, because comparisons with a null
                            // margin are false.
                            sensorInfoStep = info.SensorInfoSteps.Find(x =>
                                x.LowerMargin <= value && x.UpperMargin >= value);
                        }
                    }

                    if (parameter != null && !string.IsNullOrEmpty(parameter.Value.sensorValue))
                    {
                        switch (sensor.GetSensorTypeEnum())
                        {
                            case SensorType.Temperature:
                                var expectedTemperatureType = _unitsManager.GetPreferredUnitTypeTemperature();
                                var temperatureSensorValue = expectedTemperatureType.Cast(
                                    (Ixdalin.Mobile.Sense.Logic.Models.Units.Temperature.Celsius)
                                    Convert.ToDouble(parameter.Value.sensorValue,
                                        CultureInfo.InvariantCulture)) as
                                    Logic.Models.Units.CustomUnit;
                                // The temperature string is replaced by the converted value
                                // rounded to one decimal. ToString uses the current culture, so
                                // the decimal separator follows the phone's settings.
                                parameter = (temperatureSensorValue!.Unit,
                                    Math.Round(temperatureSensorValue.Value, 1).ToString());
                                break;

                            case SensorType.Airflow:
                                // The percentage is rounded down from the raw reading, so "63.9"
                                // gives 63. This happens before the display rounding below.
                                ManualModeViewModel.CurrentManualModePercentage =
                                    (int)Math.Floor(Convert.ToDouble(parameter.Value.sensorValue,
                                        CultureInfo.InvariantCulture));
                                break;
                        }

                        // Non-temperature values that have a unit are rounded to whole numbers for
                        // display. For example, "412.6" becomes "413", and an airflow of "63.9"
                        // shows as "64" while the manual-mode value stays 63.
                        if (sensor.GetSensorTypeEnum() != SensorType.Temperature &&
                            !string.IsNullOrEmpty(parameter.Value.unit))
                            parameter = (parameter.Value.unit,
                                Math.Round(Convert.ToDouble(parameter.Value.sensorValue,
                                    CultureInfo.InvariantCulture)).ToString());
                    }

                    // Titles and subtitles come from translation keys for the sensor type. A
                    // missing value or unit becomes an empty string rather than null.
                    sensorsCurrentStatusesCells.Add(new SensorCurrentStatusCell
                    {
                        SensorType = sensor.GetSensorTypeEnum(),
                        Title = I18NManager.Translate(DashboardHelper.GetSensorNameTranslationKey(
                            sensor.GetSensorTypeEnum())),
                        Subtitle = I18NManager.Translate(
                            DashboardHelper.GetSensorShortDescriptionTranslationKey(
                                sensor.GetSensorTypeEnum())),
                        Value = (parameter != null && !string.IsNullOrEmpty(parameter.Value.sensorValue))
                            ? parameter.Value.sensorValue
                            : string.Empty,
                        Unit = (parameter != null && !string.IsNullOrEmpty(parameter.Value.unit))
                            ? parameter.Value.unit
                            : string.Empty,
                        SensorInfoStep = sensorInfoStep
                    });

                    sensorInfoStep = null;
                }

                SensorsCurrentStatuses.ReplaceWith(sensorsCurrentStatusesCells);
                RaisePropertyChanged(nameof(ShowCurrentStatus));
                UpdateManualModeButton();
            }
        }
        catch (Exception ex)
        {
            _analyticsLogger.TrackError(ex);
        }
    }

    /// <summary>
    /// The parameter key depends on the sensor type, and the value is a tuple of unit and value
    /// strings taken straight from the device response.
    /// </summary>
    private (string unit, string sensorValue)? GetValueWithUnitForSensor(SensorInfoResponse sensorInfo)
    {
        var sensorName = DashboardHelper.GetParameterNameForSensorType(sensorInfo.GetSensorTypeEnum());

        if (sensorInfo.Parameters.TryGetValue(sensorName, out (string unit, string sensorValue) nameValue))
        {
            return nameValue;
        }

        return null;
    }

    /// <summary>
    /// Called back by the history view model as async void. It stores the infos, picks the ranges
    /// that belong to the graph, rebuilds the graph model with them, and refreshes the server cells
    /// so their steps are filled.
    /// </summary>
    private async void SetSensorInfos(List<SensorInfo> sensorInfos)
    {
        _sensorsInfos = sensorInfos;

        if (sensorInfos != null && CurrentDevice != null)
        {
            SensorInfo sensorInfo = null;

            // Ventilation devices take the airflow info from the list. Sense devices request
            // pollution ranges from the ticks again, and their list entry is not used.
            switch (CurrentDevice.Device.DeviceType)
            {
                case DeviceType.Waves or DeviceType.HealthBoxGo:

                    sensorInfo = sensorInfos
                        .OfType<SensorInfo>()
                        .FirstOrDefault(x => x.Type == SensorType.Airflow);
                    break;

                case DeviceType.Sense:

                    sensorInfo = await GetPollutionSensorInfo();
                    break;
            }

            SortSensorInfoSteps(sensorInfo);

            // A new model is created instead of changing the old one, so SetProperty sees a
            // different reference and notifies the graph. Values and entries are copied from the
            // current model.
            if (GraphData != null)
            {
                GraphData = new GraphDataModel()
                {
                    SensorType = GraphData.SensorType,
                    Name = GraphData.Name,
                    Entries = GraphData.Entries,
                    CurrentValue = GraphData.CurrentValue,
                    SensorInfo = sensorInfo,
                    DeviceType = CurrentDevice.Device.DeviceType,
                };
            }

            if (IsInternetAvailable)
            {
                UpdateCurrentStatusCellsFromServerInfo();
            }

            // The local sensor read of the current reload is awaited here. Its result is not used.
            if (_currentStatusTask != null)
            {
                await _currentStatusTask;
            }
        }
        else
        {
            // Without infos or a current device the graph is cleared.
            GraphData = null;
        }
    }

    /// <summary>
    /// Returns the per-sensor ticks, or null after reporting the failed response through
    /// HandleError.
    /// </summary>
    private async Task<ConcurrentDictionary<SensorType, TicksResult>> GetTicksAsync()
    {
        var ticksResponse = await CurrentDevice.DashboardManager.GetTicksAsync();

        if (ticksResponse.IsSuccess && ticksResponse.Result != null)
        {
            return ticksResponse.Result;
        }

        HandleError(null, responses: ticksResponse);

        return null;
    }

    /// <summary>
    /// Turns the pollution ticks into a SensorInfo. The axis runs from the smallest lower margin to
    /// the largest upper margin, ignoring null margins. For example, lower margins 0, 20, 50 and
    /// upper margins 20, 50 and null give 0 to 50. If every margin on a side is null the defaults
    /// apply: 0 for the minimum and 100 for the maximum.
    /// </summary>
    private async Task<SensorInfo> GetPollutionSensorInfo()
    {
        var ticks = await GetTicksAsync();

        if (ticks == null)
        {
            return null;
        }

        var pollutionTicksKey = SensorType.Pollution;

        // Missing ticks, or no pollution entry, gives null, and the pollution graph is then drawn
        // without ranges.
        if (!ticks.TryGetValue(pollutionTicksKey, out var ticksPollution) || ticksPollution == null)
        {
            return null;
        }

        var ticksSensorInfo = new SensorInfo
        {
            SensorInfoSteps = ticksPollution.SensorInfoSteps,
            Unit = ticksPollution.Unit,
            Ymin = ticksPollution.SensorInfoSteps.Min(x => x.LowerMargin).GetValueOrDefault(),
            Ymax = ticksPollution.SensorInfoSteps.Max(x => x.UpperMargin).GetValueOrDefault(100),
        };

        return ticksSensorInfo;
    }

    /// <summary>
    /// Replaces the step list with a new list in ascending lower-margin order. A null info or step
    /// list is left as it is.
    /// </summary>
    private void SortSensorInfoSteps(SensorInfo sensorInfo)
    {
        if (sensorInfo != null && sensorInfo.SensorInfoSteps != null)
        {
            var sortedSteps = sensorInfo.SensorInfoSteps
                .OrderBy(x => x.LowerMargin)
                .ToList();

            sensorInfo.SensorInfoSteps = sortedSteps;
        }
    }

    #endregion

    #region CurrentStatus

    /// <summary>
    /// If a local sensor read is still running, the busy overlay is shown until it ends, so the
    /// panel opens with its values.
    /// </summary>
    private async Task OnCurrentStatusAsync()
    {
        if (_currentStatusTask != null)
        {
            IsBusy = true;
            await _currentStatusTask;
            IsBusy = false;
        }

        ShowCurrentSensorsStatuses = !ShowCurrentSensorsStatuses;
    }

    #endregion

    #region Info

    /// <summary>
    /// Shows the popup with the ranges for the tapped sensor. Taps are ignored before any sensor
    /// infos have arrived or while a popup is open. The close callback clears the flag.
    /// </summary>
    private void OnSensorCurrentStatusInfo(SensorCurrentStatusCell sensorStatusCell)
    {
        if (_sensorsInfos is null || _isSensorInformationPopupShown)
        {
            return;
        }

        _isSensorInformationPopupShown = true;
        var sensorInfo = _sensorsInfos.OfType<SensorInfo>().FirstOrDefault(x => x.Type == sensorStatusCell.SensorType);

        _popupPageManager.ShowContentPage(
            new SensorInformationPopupPage(sensorStatusCell.SensorType, sensorInfo, () =>
            {
                _isSensorInformationPopupShown = false;
            }), true);
    }

    #endregion

    #region MyLio

    /// <summary>
    /// Reloads the devices linked to the account. ConfigureAwait(false) lets the continuation run
    /// without the captured context.
    /// </summary>
    private async Task ReloadMyLioDevicesAsync()
    {
        await _deviceManager.ReloadDevicesLinkedToAccountAndAddNetworkInfoAsync().ConfigureAwait(false);
    }

    /// <summary>
    /// Repeats the device-choice and connection-info steps of ReloadDashboardAsync without the
    /// reset or the loads, and uses ??= for the fallback to the first device.
    /// </summary>
    private async Task ReloadDevicesAsync()
    {
        #region Load and filter devices.

        if (IsInstalling || (_isWifiConfigSkipped && !IsInternetAvailable))
        {
            Devices = _deviceRepository.GetDevices(DeviceOriginEnum.LocalConnection);

            if (!Devices.IsNullOrEmpty())
            {
                if (IsInstalling || (_isWifiConfigSkipped && !IsInternetAvailable))
                {
                    var currentDeviceIdString =
                        _settingsManager.GetSettingValue<string>(PreferenceConstants.SelectedDeviceId);
                    var currentDeviceId = new Guid(currentDeviceIdString);
                    CurrentDevice = Devices.FirstOrDefault(x => x.Device.DeviceId.Equals(currentDeviceId));
                }
            }
        }
        else
        {
            Devices = _deviceRepository.GetDevices(DeviceOriginEnum.LinkedToUser);

            if (!Devices.IsNullOrEmpty())
            {
                if (Devices.Count > 1)
                {
                    var currentDeviceIdString = _settingsManager.GetSettingValue<string>(
                        PreferenceConstants.DashboardSelectedDeviceId);
                    Guid? currentDeviceId = default;

                    if (!string.IsNullOrEmpty(currentDeviceIdString))
                    {
                        currentDeviceId = new Guid(currentDeviceIdString);
                    }

                    if (currentDeviceId != null)
                    {
                        CurrentDevice = Devices.FirstOrDefault(x => x.Device.DeviceId.Equals(currentDeviceId));
                    }
                    
                    CurrentDevice ??= Devices.First();
                    ShowDropDownButton = true;
                }
                else
                {
                    CurrentDevice = Devices.First();
                    ShowDropDownButton = false;
                }
            }
        }

        #endregion

        #region Devices

        if (CurrentDevice?.Device != null)
        {
            ShowProfileButton = IsVentilationDevice;
            _settingsManager.SetSettingValue(PreferenceConstants.DashboardSelectedDeviceId,
                CurrentDevice.Device.DeviceId.ToString());

            if (!IsInstalling)
            {
                await _deviceManager.CreateConnectionInfoForDeviceAsync(
                    CurrentDevice.Id,
                    WifiConnectionHelper.GetPhoneWifiSsidAsync);
            }
            _hasChangedLocationPermissions = false;
        }

        UpdateConnectivityState();

        #endregion
    }

    /// <summary>
    /// The phone's internet access and the current device's connectivity (from its connection
    /// info) decide which APIs the dashboard loads from.
    /// </summary>
    private void UpdateConnectivityState()
    {
        // The phone counts as online only when MAUI reports full internet access, not limited or
        // local-only access.
        IsInternetAvailable = Microsoft.Maui.Networking.Connectivity.Current.NetworkAccess == Microsoft.Maui.Networking.NetworkAccess.Internet;
        // Relies on every member name of the device's connectivity enum also existing in
        // DashboardConnectivityEnum, because Enum.Parse throws ArgumentException for an unknown
        // name.
        DashboardState = CurrentDevice?.Device == null
            ? DashboardConnectivityEnum.None
            : Enum.Parse<DashboardConnectivityEnum>(CurrentDevice.Connectivity.ToString());
    }

    /// <summary>
    /// The manual-mode button is shown for ventilation devices that have status cells. With no
    /// device the child's setting is left as it is.
    /// </summary>
    private void UpdateManualModeButton()
    {
        if (CurrentDevice != null)
        {
            ManualModeViewModel.ShowManualModeButton = IsVentilationDevice && ShowCurrentStatus;
        }
    }
    #endregion

    #region Dashboard Tip

    /// <summary>
    /// Picks the first tip that applies, in this order: end of installation for installers, start
    /// linking when Wi-Fi was skipped offline, connect to Wi-Fi when the device reports no network
    /// over the local API or is not online, then a server tip. If none applies the banner is
    /// hidden.
    /// </summary>
    private async Task LoadDashboardTipAsync()
    {
        AiMessage message = null;

        // TxtMessage is cleared for every installation. A role other than Installer then goes on
        // to the checks below.
        if (IsInstalling)
        {
            TxtMessage = null;
            var roleTypeString = _settingsManager.GetSettingValue(PreferenceConstants.SelectedRole, string.Empty);
            // If the stored role does not parse, TryParse leaves the enum's default value.
            Enum.TryParse(roleTypeString, out RoleTypeEnum userRoleType);

            if (userRoleType == RoleTypeEnum.Installer)
            {
                DashboardTip = new DashboardTip()
                {
                    Message = TxtTipEndInstallation,
                    Type = DashboardTipTypeEnum.EndInstallation
                };

                ShowDashboardTip = true;

                return;
            }
        }

        if (_isWifiConfigSkipped && !IsInternetAvailable)
        {
            DashboardTip = new DashboardTip()
            {
                Message = TxtTipWifiLinking,
                Type = DashboardTipTypeEnum.StartLinking
            };

            ShowDashboardTip = true;

            return;
        }

        // Check if the device has wifi connected, if not recommend it.
        if (DashboardState == DashboardConnectivityEnum.LocalAPI ||
            DashboardState == DashboardConnectivityEnum.ServerAndLocalAPI)
        {
            // An empty network name in the device's own Wi-Fi configuration means it has no home
            // network, so the connect tip is shown.
            var wifiConfigurationResponse = await CurrentDevice.WifiConfigurationManager.GetWifiConfigurationAsync();

            if (!wifiConfigurationResponse.IsSuccess || wifiConfigurationResponse.Result.NetworkName.IsNullOrEmpty())
            {
                DashboardTip = new DashboardTip()
                {
                    Message = TxtTipWifi,
                    Type = DashboardTipTypeEnum.LinkToWifi
                };

                ShowDashboardTip = true;

                return;
            }
        }

        // A null online flag counts as offline.
        if (!CurrentDevice.Device.IsOnline.GetValueOrDefault())
        {
            DashboardTip = new DashboardTip()
            {
                Message = TxtTipWifi,
                Type = DashboardTipTypeEnum.LinkToWifi
            };

            ShowDashboardTip = true;

            return;
        }

        // Tip from server.
        if (IsInternetAvailable)
        {
            var tipResult = await CurrentDevice.DashboardManager.GetTipFromServerAsync();

            // Server tips of type Unknown are ignored. Only question tips carry answer options.
            if (tipResult.IsSuccess && (message = tipResult.Result?.Message) != null &&
                message.Type != ServerTipTypeEnum.Unknown)
            {
                var dashboardTip = new DashboardTip()
                {
                    Message = message.Text,
                    Type = DashboardTipTypeEnum.Normal,
                    Url = message.Url,
                    ServerType = message.Type,
                    ServerAction = message.Action,
                    ServerId = message.Id,
                };

                if (message.Type == ServerTipTypeEnum.Question)
                {
                    dashboardTip.Answers = message.Options;
                }

                DashboardTip = dashboardTip;
                ShowDashboardTip = true;

                return;
            }

            ShowDashboardTip = false;
        }

        ShowDashboardTip = false;
    }

    /// <summary>
    /// Acts on the tip type. Normal tips open details only for a call to action with a URL. Wi-Fi
    /// tips start the reconfigure flow, start linking opens the Wi-Fi steps, and ending an
    /// installation switches to the linked devices.
    /// </summary>
    private async Task OnTipClickedAsync()
    {
        if (DashboardTip != null)
        {
            var navigationParameters = new NavigationParameters
            {
                { NavigationUrlParameters.SelectedDeviceId, CurrentDevice.Device.DeviceId }
            };

            switch (DashboardTip.Type)
            {
                case DashboardTipTypeEnum.Normal:
                    if (DashboardTip.ServerType == ServerTipTypeEnum.CallToAction && !string.IsNullOrEmpty(DashboardTip.Url))
                    {
                        ShowTipDetails = true;
                    }

                    break;

                case DashboardTipTypeEnum.LinkToWifi:
                case DashboardTipTypeEnum.WifiConfiguration:
                    await NavigateToLinkingStepsAsync();
                    break;

                case DashboardTipTypeEnum.EndInstallation:
                    // Ends installation mode and clears the stored role. With no linked devices
                    // the app goes to setup; otherwise the dashboard reloads with the linked
                    // devices.
                    IsInstalling = false;
                    _settingsManager.SetSettingValue(PreferenceConstants.SelectedRole, String.Empty);
                    Devices = _deviceRepository.GetDevices(DeviceOriginEnum.LinkedToUser);

                    if (Devices.IsNullOrEmpty())
                    {
                        await NavigationService.NavigateAsync(NavigationUrls.SetupSelectDeviceType);
                    }
                    else
                    {
                        await ReloadDashboardAsync(true);
                    }

                    break;

                case DashboardTipTypeEnum.StartLinking:
                    await NavigateToWifiSteps();
                    break;
            }
        }
    }

    /// <summary>
    /// Sends the chosen answer with the tip's server id and action. A confirmed send replaces the
    /// tip with a thank-you tip that has no answers; any other outcome goes to the base error
    /// handling. The busy overlay is always cleared.
    /// </summary>
    private async Task OnSelectTipAnswerAsync(string answer)
    {
        try
        {
            IsBusy = true;
            var isSentResult =
                await CurrentDevice.DashboardManager.AnswerTipFromServerAsync(DashboardTip.ServerId,
                    DashboardTip.ServerAction,
                    answer);

            if (isSentResult.IsSuccess && isSentResult.Result)
            {
                DashboardTip = new DashboardTip()
                {
                    Type = DashboardTipTypeEnum.Normal,
                    Message = TxtFeedbackResponse
                };
            }
            else
            {
                base.HandleError();
            }
        }
        finally
        {
            IsBusy = false;
        }
    }

    private void OnCloseTipDetails()
    {
        ShowTipDetails = false;
    }

    private void OnHideTip()
    {
        ShowDashboardTip = false;
    }

    #endregion

    #region Refresh

    /// <summary>
    /// Full refresh: starts the report sync with the city search, reloads the dashboard, then
    /// restarts the five-minute cycle.
    /// </summary>
    private async Task OnRefreshDataAsync()
    {
        _reportManager.SyncReports(_cityCacheManager.SearchCitiesForBelgium);

        await ReloadDashboardAsync(showLoading: true);

        // The running five-minute cycle is replaced, so only one reload chain stays active.
        if (_cancellationTokenSource != null)
        {
            _cancellationTokenSource.Cancel();
            _cancellationTokenSource.Dispose();
            _cancellationTokenSource = new CancellationTokenSource();
        }

        // Nothing is scheduled when the page is hidden, because RefreshDataAsync returns while the
        // token source is null.
        await RefreshDataAsync();
    }

    /// <summary>
    /// Waits five minutes with the page's token, then reloads on the main thread and schedules the
    /// next wait. The chain continues until the token is cancelled. A cancelled wait ends in the
    /// empty catch without reloading.
    /// </summary>
    private async Task RefreshDataAsync()
    {
        try
        {
            if (_cancellationTokenSource == null)
            {
                return;
            }

            // A token that is already cancelled throws here and ends the cycle quietly through the
            // catch.
            _cancellationTokenSource.Token.ThrowIfCancellationRequested();

            await Task.Run(async () =>
            {
                // Task.Delay throws TaskCanceledException when cancelled. It is an
                // OperationCanceledException, so the catch below handles it.
                await Task.Delay(5 * 60 * 1000 /* five minutes */, _cancellationTokenSource.Token);

                MainThread.BeginInvokeOnMainThread(async () =>
                {
                    await ReloadDashboardAsync();
                    await RefreshDataAsync();
                });
            }, _cancellationTokenSource.Token);
        }
        catch (OperationCanceledException)
        {
        }
    }

    /// <summary>
    /// Refresh is allowed only when no overlay is open: manual mode, history, ventilation profiles
    /// or the current-status panel.
    /// </summary>
    private bool CanExecuteRefreshData()
    {
        return !ManualModeViewModel.ShowManualMode && !HistoryGraphsViewModel.ShowHistory &&
               !VentilationProfileViewModel.ShowVentilationProfiles && !ShowCurrentSensorsStatuses;
    }

    /// <summary>
    /// Starts, without waiting, a download of each support file type that is out of date and an
    /// update of the local city file.
    /// </summary>
    private void DownloadSupportFiles()
    {
        Task.Run(() =>
        {
            foreach (var fileType in _fileManager.FileTypesToDownload)
            {
                _fileManager.DownloadFileIfOutdatedAsync(fileType).Forget();
            }

            _cityCacheManager.UpdateLocalJsonFileIfNecessary().Forget();
        });
    }

    #endregion

    #region Dropdown

    /// <summary>
    /// Fills names and icons for every device except the current one, with all requests running at
    /// once. With a single device the task list is empty and Task.WhenAll completes at once.
    /// </summary>
    private Task LoadDropdownInfoAsync()
    {
        var dropdownTasks = new List<Task>();

        foreach (var locDevice in Devices)
        {
            if (locDevice == CurrentDevice)
            {
                continue;
            }

            dropdownTasks.Add(LoadDropdownNames(locDevice));
            dropdownTasks.Add(LoadDropdownIcons(locDevice));
        }

        return Task.WhenAll(dropdownTasks);
    }

    /// <summary>
    /// A cached name is kept. Otherwise server details are tried when online, then the local API if
    /// the device is reachable locally. The local result is stored as returned.
    /// </summary>
    private async Task LoadDropdownNames(IDevice locDevice)
    {
        if (!string.IsNullOrEmpty(locDevice.CachedDeviceName))
        {
            return;
        }

        if (_isInternetAvailable)
        {
            var details = await locDevice.DashboardManager.GetDeviceDetailsAsync();

            if (details.IsSuccess && details.Result != null)
            {
                locDevice.CachedDeviceName = details.Result.Name;
                return;
            }
        }

        if (locDevice.Connectivity == DeviceConnectivityEnum.LocalAPI ||
            locDevice.Connectivity == DeviceConnectivityEnum.ServerAndLocalAPI)
        {
            var name = await locDevice.DashboardManager.GetLocalDeviceNameAsync();
            locDevice.CachedDeviceName = name.Result;
        }
    }

    /// <summary>
    /// Same order as for names: the cache, then the server icon when online, then the local icon
    /// when the device is reachable locally.
    /// </summary>
    private async Task LoadDropdownIcons(IDevice locDevice)
    {
        string deviceIcon;
        
        if (!string.IsNullOrEmpty(locDevice.CachedDeviceIcon))
        {
            return;
        }

        if (_isInternetAvailable)
        {
            var iconResponse = await locDevice.DashboardManager.GetDeviceIconAsync();

            if (iconResponse.IsSuccess && (deviceIcon = iconResponse.Result) != null)
            {
                locDevice.CachedDeviceIcon = deviceIcon;
                return;
            }
        }

        if (locDevice.Connectivity == DeviceConnectivityEnum.LocalAPI ||
            locDevice.Connectivity == DeviceConnectivityEnum.ServerAndLocalAPI)
        {
            var icon = await locDevice.DashboardManager.GetLocalDeviceIconAsync();
            locDevice.CachedDeviceIcon = icon.Result;
        }
    }

    /// <summary>
    /// Builds one cell per device, with the current device marked as selected, and shows them in an
    /// overlay. The status panel is closed first so the two overlays do not stack.
    /// </summary>
    private async Task OnDropDownAsync()
    {
        if (!ShowDropDownButton)
        {
            return;
        }

        IsBusy = true;
        ShowCurrentSensorsStatuses = false;

        // Waits for the dropdown names and icons so the cells are filled in. If no reload has
        // assigned the task yet, the cells are built from the cached values.
        await (_dropdownDataTask ?? Task.CompletedTask);

        var dropdownCells = new List<DashboardDropdownCell>();

        foreach (var device in Devices)
        {
            // Each cell gets its own command, which passes the device id to OnSelectDropDownCell.
            dropdownCells.Add(new DashboardDropdownCell()
            {
                DeviceId = device.Device.DeviceId,
                CommandOnClick = new LockedAsyncCommand<Guid?>(OnSelectDropDownCell),
                IsSelected = device.Device.DeviceId.Equals(CurrentDevice?.Device.DeviceId),
                Title = device.CachedDeviceName,
                Icon = device.CachedDeviceIcon,
            });
        }

        // The dialog's close callback hides the popup through the popup manager.
        var overlayPage = new DashboardDropdownDialog(dropdownCells, () =>
        {
            _popupPageManager.HidePage();
        });

        IsBusy = false;
        _popupPageManager.ShowContentPopup(overlayPage, false);
    }

    /// <summary>
    /// Switches to the chosen device. It clears the old graph, stores the selection, closes all
    /// child overlays and the dropdown, then runs a full refresh. A null id does nothing.
    /// </summary>
    private Task OnSelectDropDownCell(Guid? deviceId)
    {
        if (deviceId.HasValue)
        {
            GraphData = null;
            CurrentDevice = _devices.First(x => x.Device.DeviceId.Equals(deviceId));
            _settingsManager.SetSettingValue(PreferenceConstants.DashboardSelectedDeviceId,
                CurrentDevice.Device.DeviceId.ToString());
            HistoryGraphsViewModel.ShowHistory = false;
            VentilationProfileViewModel.ShowVentilationProfiles = false;
            ManualModeViewModel.ShowManualMode = false;
            _popupPageManager.HidePage();

            // A full refresh reloads everything for the new device and replaces the running timer
            // with a new one.
            return OnRefreshDataAsync();
        }

        return Task.CompletedTask;
    }

    #endregion

    #region VentilationProfiles

    /// <summary>
    /// Profiles are reached through the device's local API, so the command needs local access.
    /// </summary>
    private bool CanOpenVentilationProfiles()
    {
        return HasLocalAPI;
    }

    /// <summary>
    /// Reads the active profile during a reload for ventilation devices with local access. The
    /// dashboard manager must implement IVentilationDashboardManager, because the cast throws
    /// otherwise.
    /// </summary>
    private async Task LoadVentilationProfileAsync()
    {
        if (IsVentilationDevice && (DashboardState == DashboardConnectivityEnum.LocalAPI ||
                                    DashboardState == DashboardConnectivityEnum.ServerAndLocalAPI))
        {
            var response = await ((IVentilationDashboardManager)CurrentDevice.DashboardManager).GetVentilationProfile();

            if (response.IsSuccess)
            {
                VentilationProfileViewModel.CurrentProfile = response.Result;
            }
            else
            {
                HandleError(responses: response);
            }
        }
    }

    /// <summary>
    /// Fetches the profile again before opening the overlay so it shows the device's current
    /// setting. The overlay opens even if the fetch failed and the error was reported.
    /// </summary>
    private async Task OnVentilationProfilesAsync()
    {
        IsBusy = true;

        await Task.Run(async () =>
        {
            var response = await ((IVentilationDashboardManager)CurrentDevice.DashboardManager).GetVentilationProfile();

            if (response.IsSuccess)
            {
                VentilationProfileViewModel.CurrentProfile = response.Result;
            }
            else
            {
                HandleError(responses: response);
            }
        });

        VentilationProfileViewModel.ShowVentilationProfiles = true;
        IsBusy = false;
    }

    #endregion

    #region Wifi screens
    
    /// <summary>
    /// With no Wi-Fi configured on the device, the user is sent to the linking steps. Otherwise,
    /// after the location check, the route depends on whether the phone is on the device's own
    /// network, found by its warranty number.
    /// </summary>
    private async Task NavigateToWifiSteps()
    {
        IsBusy = true;

        var wifiConfigurationResponse = await CurrentDevice.WifiConfigurationManager.GetWifiConfigurationAsync();

        IsBusy = false;
        
        if (!wifiConfigurationResponse.IsSuccess || wifiConfigurationResponse.Result.NetworkName.IsNullOrEmpty())
        {
            await NavigateToLinkSteps();
            return;
        }

        // Location access is checked before the phone's Wi-Fi connection is inspected, and the
        // flow stops if it is denied.
        if (!await IsLocationAccessible(_deviceLocationManager))
        {
            return;
        }
        
        var isPhoneConnectedToDevice = await WifiConnectionHelper.IsPhoneConnectedToDeviceAsync(CurrentDevice.Device.WarrantyNumber);

        if (isPhoneConnectedToDevice)
        {
            await NavigateToSearchDevice(wifiConfigurationResponse.Result);
        }
        else
        {
            await NavigateToLinkAddDeviceToHomeWiFi();
        }
    }

    /// <summary>
    /// Stores the reconfigure flags and the device's id, serial number and type in settings. It
    /// then opens device search if the phone is connected to the device, or the home Wi-Fi
    /// reconfigure steps if not.
    /// </summary>
    private async Task NavigateToLinkingStepsAsync()
    {
        if (!await IsLocationAccessible(_deviceLocationManager))
        {
            return;
        }

        _settingsManager.SetSettingValue(PreferenceConstants.IsReconfigureWifiFlow, true);
        _settingsManager.SetSettingValue(PreferenceConstants.IsReconfigureWifiFlowFromDashboard, true);
        _settingsManager.SetSettingValue(PreferenceConstants.IsConfiguringAfterFactoryReset, false);
        _settingsManager.SetSettingValue(PreferenceConstants.SelectedDeviceId, CurrentDevice.Device.DeviceId.ToString());
        _settingsManager.SetSettingValue(PreferenceConstants.SelectedDeviceSerialNumber, CurrentDevice.Device.SerialNumber);
        _settingsManager.SetSettingValue(PreferenceConstants.SelectedDeviceType, CurrentDevice.Device.DeviceType.ToString());

        var isPhoneConnectedToDevice = await WifiConnectionHelper.IsPhoneConnectedToDeviceAsync(CurrentDevice.Device.WarrantyNumber);

        if (isPhoneConnectedToDevice)
        {
            await NavigationService.NavigateAsync(NavigationUrls.SetupSearchDevice);
        }
        else
        {
            await NavigationService.NavigateAsync(NavigationUrls.LinkToHomeWiFiReconfigureSteps);
        }
    }

    private Task NavigateToLinkSteps()
    {
        var navigationParameters = new NavigationParameters
        {
            { NavigationUrlParameters.SelectedDeviceId, CurrentDevice.Device.DeviceId }
        };

        return NavigationService.NavigateAsync(NavigationUrls.LinkToHomeWiFi, navigationParameters);
    }

    /// <summary>
    /// Passes the device's Wi-Fi configuration and asks the status page to connect the device to
    /// the home Wi-Fi.
    /// </summary>
    private Task NavigateToSearchDevice(WifiConfiguration wifiConfiguration)
    {
        var navigationParameters = new NavigationParameters
        {
            { NavigationUrlParameters.WifiConfiguration, wifiConfiguration },
            { NavigationUrlParameters.SelectedDeviceId, CurrentDevice.Device.DeviceId },
            { NavigationUrlParameters.WiFiConnectionStatus, WiFiConnectionStatusEnum.ConnectWithHomeWiFi }
        };

        return NavigationService.NavigateAsync(NavigationUrls.LinkToHomeWiFiLinkingStatus, navigationParameters);
    }

    private Task NavigateToLinkAddDeviceToHomeWiFi()
    {
        var navigationParameters = new NavigationParameters
        {
            { NavigationUrlParameters.SelectedDeviceId, CurrentDevice.Device.DeviceId }
        };

        return NavigationService.NavigateAsync(NavigationUrls.LinkToHomeWiFiAddDevice, navigationParameters);
    }
    #endregion
}
