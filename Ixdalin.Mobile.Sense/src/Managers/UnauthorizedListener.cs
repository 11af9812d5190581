/*
 * Reacts to a published user-unauthorized event by signing the user out and returning them to
 * onboarding. The constructor subscribes the handler on the UI thread, so the listener only takes
 * effect once it is constructed. The handler logs out, clears the device cache, navigates to the
 * onboarding stack and then shows a translated alert. A lock-guarded flag makes any event that
 * arrives while this sequence runs return at once.
 */
using Prism.Events;
using Prism.Ioc;
using Prism.Navigation;
using Prism.Services;
using Ixdalin.Mobile.Core.Logic.Managers;
using Ixdalin.Mobile.Sdk.Core.Events;
using Ixdalin.Mobile.Sdk.Core.Logging;
using Ixdalin.Mobile.Sense.Constants;
using Ixdalin.Mobile.Sense.Logic.Managers.Devices.Interfaces;
using Ixdalin.Mobile.Sense.Managers.Interfaces;

namespace Ixdalin.Mobile.Sense.Managers;

public class UnauthorizedListener : IUnauthorizedListener
{
    private readonly IEventAggregator _eventAggregator;
    private readonly INavigationService _navigationService;
    private readonly IPageDialogService _pageDialogService;
    private readonly II18nManager _i18nManager;
    private readonly IDeviceManager _deviceManager;
    private readonly IAuthenticationManager _authenticationManager;
    private readonly ILogger _logger;

    private readonly object _unauthorizedLock = new();
    /// <summary>
    /// Set from the moment one handler claims the work until its finally block runs; events raised
    /// while it is set are dropped.
    /// </summary>
    private bool _isHandlingUnauthorized = false;

    public UnauthorizedListener(IEventAggregator eventAggregator,
        INavigationService navigationService, 
        IPageDialogService pageDialogService,
        II18nManager i18nManager,
        IDeviceManager deviceManager,
        IAuthenticationManager authenticationManager,
        ILogger logger)
    {
        _eventAggregator = eventAggregator;
        _navigationService = navigationService;
        _pageDialogService = pageDialogService;
        _i18nManager = i18nManager;
        _deviceManager = deviceManager;
        _authenticationManager = authenticationManager;
        _logger = logger;

        // Subscribe to the UserUnauthorizedEvent
        _eventAggregator.GetEvent<UserUnauthorizedEvent>().Subscribe(OnUserUnauthorized, ThreadOption.UIThread);
    }

    private async void OnUserUnauthorized()
    {
        // This check skips the lock; the second check inside the lock decides which caller
        // proceeds.
        if (_isHandlingUnauthorized) return;
        
        lock (_unauthorizedLock)
        {
            if (_isHandlingUnauthorized) return;
            _isHandlingUnauthorized = true;
        }

        try
        {
            // Logout completes before the cache is cleared and navigation starts, and the alert
            // appears only after navigation finishes.
            await _authenticationManager.LogoutAsync();
            _logger.LogEvent("Automatically logged out");
            _deviceManager.ClearCache();
                
            await ContainerLocator.Container.Resolve<INavigationService>().NavigateAsync(
                NavigationUrls.OnboardingResetStack);
            await ContainerLocator.Container.Resolve<IPageDialogService>().DisplayAlertAsync(
                _i18nManager.Translate("logged_out_automatically_title"),
                _i18nManager.Translate("logged_out_automatically_message"), 
                _i18nManager.Translate("general_ok")
            );
        }
        finally
        {
            // Runs even when a step throws, so a later event can start the sequence again.
            _isHandlingUnauthorized = false;
        }
    }
}
