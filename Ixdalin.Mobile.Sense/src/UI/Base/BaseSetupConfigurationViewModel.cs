/*
 * Base view model for setup configuration pages that watches whether the device being configured
 * is still reachable on the network and reacts to device errors. Initialize reads the
 * ConfigurationDetails from the navigation parameters and must run first, because the
 * connection-lost texts, the error listener and the device search all read them. OnAppearing turns
 * checks on and subscribes to connectivity changes. OnDisappearing, or navigating back, turns them
 * off and cancels any running search. Each check searches the network for the device's MAC
 * address, one search at a time, and shows a connection-lost alert when the device is missing.
 * HandleError holds back the base error dialog while checks are off or a check is running, and
 * drops it while that alert is open.
 */
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Networking;
using Prism.AppModel;
using Prism.Events;
using Prism.Navigation;
using Ixdalin.Mobile.Core.Ui.Managers;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sense.Constants;
using Ixdalin.Mobile.Sense.DependencyContainers.Interfaces;
using Ixdalin.Mobile.Sense.Extensions;
using Ixdalin.Mobile.Sense.Logic.Events;
using Ixdalin.Mobile.Sense.Logic.Managers.Devices.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Models.Configuration;
using Ixdalin.Mobile.Sense.UI.Setup;

namespace Ixdalin.Mobile.Sense.UI.Base;

internal class BaseSetupConfigurationViewModel : SetupBaseViewModel, IInitialize, INavigationAware, INavigatedAware, IPageLifecycleAware
{
    private readonly IEventAggregator _eventAggregator;
    private readonly IDeviceWifiSettingsManager _deviceWifiSettingsManager;
    private readonly IPopupPageManager _popupPageManager;
    /// <summary>
    /// Created in OnNavigatedTo and passed to the critical-error listener; cancelling it in
    /// OnNavigatedFrom stops that listener.
    /// </summary>
    private CancellationTokenSource _errorCancellationTokenSource;
    private SubscriptionToken _deviceErrorPresenceSubscription;
    /// <summary>
    /// One slot, so only one device search runs at a time; HandleError reads its CurrentCount to
    /// tell whether a check is in progress.
    /// </summary>
    private readonly SemaphoreSlim _checkConnectionSemaphore = new(1, 1);
    private ConfigurationDetails _configurationDetails;
    /// <summary>
    /// Reset on every OnNavigatedTo, so each visit navigates to the errors list at most once,
    /// however many DeviceErrorPresent events arrive.
    /// </summary>
    private bool _errorsShown;
    /// <summary>
    /// Shared by all device searches; created lazily by CheckDeviceConnectionAsync and cancelled
    /// and nulled by RemoveConnectionChangedEvent.
    /// </summary>
    private CancellationTokenSource _cancellationTokenSource;
    /// <summary>
    /// Set before the alert is dispatched and cleared after the user answers, so overlapping failed
    /// checks show a single alert.
    /// </summary>
    private bool _isConnectionLostDialogShown;
    /// <summary>
    /// True from OnAppearing until RemoveConnectionChangedEvent; gates CheckConnectionAsync and
    /// makes HandleError wait.
    /// </summary>
    private bool _canCheckConnection;
    public string TxtConfigurationConnectionLostTitle => I18NManager.Translate("configuration_connection_lost_title");

    /// <summary>
    /// Dereferences _configurationDetails, so it is only valid after Initialize.
    /// </summary>
    public string TxtConfigurationConnectionLostMessage =>
        string.Format(I18NManager.Translate("configuration_connection_lost_message"),
            _configurationDetails.Device.GetTranslatedDeviceType(I18NManager));

    public string TxtConfigurationConnectionLostOk => I18NManager.Translate("configuration_connection_lost_ok");
    public string TxtConfigurationConnectionLostSettings => I18NManager.Translate("configuration_connection_lost_settings");
    public string TxtDeviceNetwork => _configurationDetails.Device.GetAPNetworkName();
    private bool _isScrollingAllowed = true;

    #region Constructors

    public BaseSetupConfigurationViewModel(
        ISetupBaseViewModelDependencyContainer dependencyContainer, bool showSkipButton = true)
        : base(dependencyContainer, showSkipButton)
    {
        _popupPageManager = dependencyContainer.PopupPageManager;
        _eventAggregator = dependencyContainer.EventAggregator;
        _deviceWifiSettingsManager = dependencyContainer.DeviceWifiSettingsManager;
    }

    #endregion
    public bool IsScrollingAllowed
    {
        get { return _isScrollingAllowed; }
        set { SetProperty(ref _isScrollingAllowed, value); }
    }

    #region Implementations

    /// <inheritdoc />
    public virtual void Initialize(INavigationParameters parameters)
    {
        _configurationDetails = parameters.GetValue<ConfigurationDetails>(NavigationUrlParameters.ConfigurationDetails);
    }

    /// <inheritdoc />
    public virtual void OnAppearing()
    {
        AddConnectionChangedEvent();
    }

    /// <inheritdoc />
    public virtual void OnDisappearing()
    {
        RemoveConnectionChangedEvent();
    }

    /// <inheritdoc />
    public virtual void OnNavigatedFrom(INavigationParameters parameters)
    {
        _errorCancellationTokenSource?.Cancel();
        _errorCancellationTokenSource?.Dispose();
        _errorCancellationTokenSource = null;
        // Unsubscribing stops a page that is no longer shown from navigating to the errors list.
        _eventAggregator?.GetEvent<DeviceErrorPresent>().Unsubscribe(_deviceErrorPresenceSubscription);

        // Back navigation removes the page, so the connectivity handler is removed here too; a
        // second removal after OnDisappearing does nothing.
        if (parameters.GetNavigationMode() == NavigationMode.Back)
        {
            RemoveConnectionChangedEvent();
        }
    }

    /// <inheritdoc />
    public virtual void OnNavigatedTo(INavigationParameters parameters)
    {
        _errorsShown = false;
        // UIThread delivery lets ShowDeviceErrors call the navigation service directly.
        _deviceErrorPresenceSubscription = _eventAggregator
            ?.GetEvent<DeviceErrorPresent>()
            .Subscribe(ShowDeviceErrors, ThreadOption.UIThread);
        _errorCancellationTokenSource = new CancellationTokenSource();
        _configurationDetails.Device.ConfigurationManager.StartListeningForCriticalDeviceErrors(_errorCancellationTokenSource
            .Token);
    }

    /// <summary>
    /// Checks the device connection.
    /// </summary>
    /// <param name="hideLoading">Indicates whether to hide the loading dialog upon successful connection check.</param>
    public async void CheckConnectionAsync(bool hideLoading = true)
    {
        // Calls made while the page is not showing return at once, without taking the semaphore.
        if (!_canCheckConnection)
            return;

        // Waiting instead of skipping means a connectivity change during a search queues one more
        // search after it.
        await _checkConnectionSemaphore.WaitAsync();

        try
        {
            await CheckDeviceConnectionAsync(hideLoading);
        }
        finally
        {
            _checkConnectionSemaphore.Release();
        }
    }

    /// <inheritdoc />
    public override async void HandleError(string errorMessage = null, Func<Task> funcTryAgain = null,
        Func<Task> funcOk = null, params Response[] responses)
    {
        if (_isConnectionLostDialogShown)
            return;

        if (!_canCheckConnection)
        {
            // With checks off, the error is retried every 500 ms; for example, an error raised
            // before OnAppearing is shown only once the page appears, or dropped if the
            // connection-lost alert opens first.
            await Task.Delay(500);
            HandleError(errorMessage, funcTryAgain, funcOk, responses);
            return;
        }

        await Task.Delay(200);

        // A taken semaphore means a connection check is running. The error is re-evaluated after
        // another 200 ms, and the base dialog is shown only once no check holds the semaphore.
        if (_checkConnectionSemaphore.CurrentCount == 0)
        {
            HandleError(errorMessage, funcTryAgain, funcOk, responses);
            return;
        }

        // Reached only when checks are on, no check holds the semaphore, and the connection-lost
        // alert was not open when this pass started.
        base.HandleError(errorMessage, funcTryAgain, funcOk, responses);
    }

    #endregion

    #region Helper methods

    /// <summary>
    /// Adds the event handler for connectivity changes.
    /// </summary>
    private void AddConnectionChangedEvent()
    {
        // Set before the first check so that call is not rejected; passing false leaves the
        // loading page as it is.
        _canCheckConnection = true;
        Connectivity.ConnectivityChanged += Connectivity_ConnectivityChanged;
        CheckConnectionAsync(false);
    }

    /// <summary>
    /// Removes the event handler for connectivity changes.
    /// </summary>
    private void RemoveConnectionChangedEvent()
    {
        // Guard turns repeated calls into no-ops, so the handler and source are released once.
        if (_canCheckConnection)
        {
            Connectivity.ConnectivityChanged -= Connectivity_ConnectivityChanged;
            // Cancels a running FindDevicesOnNetworkByTypeAsync; the next check creates a new
            // source.
            _cancellationTokenSource?.Cancel();
            _cancellationTokenSource?.Dispose();
            _cancellationTokenSource = null;
            _canCheckConnection = false;
        }
    }

    private void Connectivity_ConnectivityChanged(object sender, ConnectivityChangedEventArgs e)
    {
        CheckConnectionAsync();
    }

    private void ShowDeviceErrors()
    {
        if (!_errorsShown)
        {
            _errorsShown = true;
            // The navigation task is discarded, so its result and any failure are not observed
            // here.
            _ = NavigationService.NavigateAsync(NavigationUrls.SetupErrorsList);
        }
    }

    private async Task<bool> CheckDeviceConnectionAsync(bool hideLoading)
    {
        // Reuses one source across checks until removal nulls it.
        _cancellationTokenSource ??= new CancellationTokenSource();
        var token = _cancellationTokenSource.Token;
        var devicesResult =
            await ((INetworkDeviceManager)DeviceManager).FindDevicesOnNetworkByTypeAsync(token,
                _configurationDetails.Device.Device.DeviceType);

        // Left while searching (e.g. for the device's errors list): the search was stopped, the
        // connection was not lost.
        if (token.IsCancellationRequested)
        {
            return false;
        }

        // The device counts as reachable only if the search succeeded, returned devices, and one
        // of them has the configured device's MAC address. A successful search that finds only
        // other devices of the same type counts as lost.
        if (!(devicesResult.IsSuccess && !devicesResult.Result.IsNullOrEmpty() &&
              devicesResult.Result.FirstOrDefault(x =>
                  x.MacAddress.Equals(_configurationDetails.Device.Device.MacAddress)) != null))
        {
            ShowConnectionLostDialog();
            return false;
        }

        // While the alert is open, the loading page is kept beneath it.
        if (hideLoading && !_isConnectionLostDialogShown)
        {
            _popupPageManager.HideLoadingPage();
        }

        return true;
    }

    private void ShowConnectionLostDialog()
    {
        if (_isConnectionLostDialogShown)
            return;

        // Set before dispatching, so checks that fail before the alert appears do not queue a
        // second one.
        _isConnectionLostDialogShown = true;

        MainThread.BeginInvokeOnMainThread(async () =>
        {
            var result = await PageDialogService.DisplayAlertAsync(TxtConfigurationConnectionLostTitle,
                TxtConfigurationConnectionLostMessage + "\n" + TxtDeviceNetwork, TxtConfigurationConnectionLostSettings,
                TxtConfigurationConnectionLostOk);

            // True when the user chose the settings button, the accept button of the alert.
            if (result)
            {
                _deviceWifiSettingsManager.JumpToWifiSettings();
            }
            else
            {
                CheckConnectionAsync();
            }

            // The loading page is shown after either choice; a later successful check with
            // hideLoading hides it again.
            _popupPageManager.ShowLoadingPage();
            _isConnectionLostDialogShown = false;
        });
    }

    #endregion
}
