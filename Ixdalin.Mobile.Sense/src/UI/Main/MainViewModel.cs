/*
 * Drives the app's side menu. It builds six fixed menu cells once in Initialize, then shows one of
 * three cell lists depending on two things: whether a device setup is in progress, which is a
 * stored setting, and whether any devices are linked to the user. Taps go through commands that
 * may ask for confirmation during a setup, then navigate, clear the setup flag and rebuild the
 * list. Language and menu-change events are subscribed while the page is visible and dropped in
 * OnDisappearing, so labels and selection follow changes made elsewhere. The current user is
 * loaded once, in the background.
 */
using System.Windows.Input;
using Prism.AppModel;
using Prism.Events;
using Prism.Navigation;
using Ixdalin.Mobile.Core.Logic.Managers;
using Ixdalin.Mobile.Core.Ui.Extensions;
using Ixdalin.Mobile.Core.Ui.Utils;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sense.Constants;
using Ixdalin.Mobile.Sense.DependencyContainers.Interfaces;
using Ixdalin.Mobile.Sense.Events;
using Ixdalin.Mobile.Sense.Extensions;
using Ixdalin.Mobile.Sense.Logic.Devices.Enums;
using Ixdalin.Mobile.Sense.Logic.Events;
using Ixdalin.Mobile.Sense.Logic.Extensions;
using Ixdalin.Mobile.Sense.Logic.Managers;
using Ixdalin.Mobile.Sense.Logic.Repositories.Interfaces;
using Ixdalin.Mobile.Sense.Models.CellModels;
using Ixdalin.Mobile.Sense.Models.Enums;
using Ixdalin.Mobile.Sense.UI.Base;

namespace Ixdalin.Mobile.Sense.UI.Main;

internal class MainViewModel : BaseViewModel, IInitialize, IPageLifecycleAware
{
    private readonly IUserManager _userManager;
    private readonly ISettingsManager _settingsManager;
    private readonly IDeviceRepository _deviceRepository;
    private readonly IEventAggregator _eventAggregator;

    /// <summary>
    /// The cell last navigated to or chosen. OnNavigateAsync compares against it, so tapping the
    /// active cell only publishes DisplayMenuEvent. It is null after opening the profile, or when a
    /// requested menu item is not in the current list.
    /// </summary>
    private MenuItemCell? _currentMenuItemCell;

    /// <summary>
    /// The six cells are created once in Initialize and reused across list rebuilds, so their names
    /// and selection flags carry over. Because of the null-forgiving defaults, nothing may touch
    /// them before Initialize runs.
    /// </summary>
    private MenuItemCell _dashboardCell = null!;
    private MenuItemCell _settingsCell = null!;
    private MenuItemCell _supportCell = null!;
    private MenuItemCell _startSetupCell = null!;
    private MenuItemCell _resumeSetupCell = null!;
    private MenuItemCell _stopSetupCell = null!;

    /// <summary>
    /// Null means not subscribed. OnAppearing relies on this so it does not subscribe a second time
    /// after Initialize already did.
    /// </summary>
    private SubscriptionToken? _onLanguageChangedSubscriptionToken;
    private SubscriptionToken? _onMenuChangedSubscriptionToken;

    private ApplicationUser? _currentUser;
    private CustomIxdalinObservableCollection<MenuItemCell> _menuItems = new();

    public MainViewModel(
        IBaseViewModelDependencyContainer dependencyContainer,
        IUserManager userManager,
        IEventAggregator eventAggregator,
        ISettingsManager settingsManager,
        IDeviceRepository deviceRepository
    ) : base(dependencyContainer)
    {
        _userManager = userManager;
        _settingsManager = settingsManager;
        _deviceRepository = deviceRepository;
        _eventAggregator = eventAggregator;

        CommandOnNavigate = new LockedAsyncCommand<MenuItemCell>(OnNavigateAsync);
        CommandOnNavigateToProfile = new LockedAsyncCommand(OnNavigateToProfileAsync);
        CommandStartSetup = new LockedAsyncCommand(OnStartSetupAsync);
        CommandResumeSetup = new LockedCommand(OnResumeSetup);
        CommandStopSetup = new LockedAsyncCommand(OnStopSetupAsync);
    }

    public ICommand CommandOnNavigate { get; }
    public ICommand CommandOnNavigateToProfile { get; }
    public ICommand CommandStartSetup { get; }
    public ICommand CommandResumeSetup { get; }
    public ICommand CommandStopSetup { get; }

    /// <summary>
    /// Each getter translates on every read, so reading it after a language change gives the new
    /// text. OnLanguageChanged depends on this to rename the cells.
    /// </summary>
    public string TxtHome => I18NManager.Translate("menu_home");
    public string TxtSettings => I18NManager.Translate("menu_settings");
    public string TxtSupport => I18NManager.Translate("menu_support");
    public string TxtStartSetup => I18NManager.Translate("menu_start_setup");
    public string TxtResumeSetup => I18NManager.Translate("menu_resume_setup");
    public string TxtStopSetup => I18NManager.Translate("menu_stop_setup");
    public string TxtConfigurationStopSetupMessage => I18NManager.Translate("configuration_stop_setup_message");
    public string TxtContinue => I18NManager.Translate("general_continue");

    public string AppVersion => BuildVersion.Version;

    public ApplicationUser? CurrentUser
    {
        get => _currentUser;
        set => SetProperty(ref _currentUser, value);
    }

    public CustomIxdalinObservableCollection<MenuItemCell> MenuItems
    {
        get => _menuItems;
        set => SetProperty(ref _menuItems, value);
    }

    public void Initialize(INavigationParameters parameters)
    {
        _onLanguageChangedSubscriptionToken = _eventAggregator.GetEvent<LanguageChangedEvent>().Subscribe(OnLanguageChanged);
        // A MenuChangedEvent rebuilds the list without defaulting to the first cell. It then
        // selects the cell whose MenuItem matches the payload, if that cell is in the list.
        _onMenuChangedSubscriptionToken = _eventAggregator.GetEvent<MenuChangedEvent>().Subscribe((selectMenuItem) => UpdateMenuItems(false, selectMenuItem));

        _dashboardCell = new MenuItemCell
        {
            Name = TxtHome,
            CommandOnClick = CommandOnNavigate,
            NavigationUrl = NavigationUrls.Dashboard,
            MenuItem = MenuItemEnum.Home
        };

        _settingsCell = new MenuItemCell
        {
            Name = TxtSettings,
            CommandOnClick = CommandOnNavigate,
            NavigationUrl = NavigationUrls.Settings,
            MenuItem = MenuItemEnum.Settings
        };

        _supportCell = new MenuItemCell
        {
            Name = TxtSupport,
            CommandOnClick = CommandOnNavigate,
            NavigationUrl = NavigationUrls.Support,
            MenuItem = MenuItemEnum.Support
        };

        // The three setup cells have no NavigationUrl. Their own commands navigate or publish
        // events, and they never go through OnNavigateAsync.
        _startSetupCell = new MenuItemCell
        {
            Name = TxtStartSetup,
            CommandOnClick = CommandStartSetup,
            MenuItem = MenuItemEnum.StartSetup
        };

        _resumeSetupCell = new MenuItemCell
        {
            Name = TxtResumeSetup,
            CommandOnClick = CommandResumeSetup,
            MenuItem = MenuItemEnum.ResumeSetup
        };

        _stopSetupCell = new MenuItemCell
        {
            Name = TxtStopSetup,
            CommandOnClick = CommandStopSetup,
            MenuItem = MenuItemEnum.StopSetup
        };

        // Picks the list for the current state and selects its first cell. For example, when
        // devices are linked and no setup is running, Home is selected.
        UpdateMenuItems(true);
        // The user is fetched without awaiting, so Initialize returns at once. CurrentUser stays
        // null until a successful response arrives, and a failed response leaves it unchanged.
        LoadDataAsync().Forget();
    }

    /// <summary>
    /// Restores the subscriptions dropped in OnDisappearing. The null checks stop the first
    /// appearance after Initialize from adding a second subscription.
    /// </summary>
    public void OnAppearing()
    {
        if (_onLanguageChangedSubscriptionToken is null)
        {
            _onLanguageChangedSubscriptionToken = _eventAggregator.GetEvent<LanguageChangedEvent>().Subscribe(OnLanguageChanged);
        }

        if (_onMenuChangedSubscriptionToken is null)
        {
            _onMenuChangedSubscriptionToken = _eventAggregator.GetEvent<MenuChangedEvent>().Subscribe((selectMenuItem) => UpdateMenuItems(false, selectMenuItem));
        }
    }

    public void OnDisappearing()
    {
        _eventAggregator.GetEvent<LanguageChangedEvent>().Unsubscribe(_onLanguageChangedSubscriptionToken!);
        _onLanguageChangedSubscriptionToken = null;

        _eventAggregator.GetEvent<MenuChangedEvent>().Unsubscribe(_onMenuChangedSubscriptionToken!);
        _onMenuChangedSubscriptionToken = null;
    }

    private async Task LoadDataAsync()
    {
        var response = await _userManager.GetUserAsync();
        if (response.IsSuccess)
        {
            CurrentUser = response.Result;
        }
    }

    /// <summary>
    /// Called when a menu item is tapped.
    /// </summary>
    /// <param name="menuItemCell">The selected menu item</param>
    /// <returns>A Task used for async/await</returns>
    private async Task OnNavigateAsync(MenuItemCell menuItemCell)
    {
        // Tapping the cell that is already current skips navigation and only publishes
        // DisplayMenuEvent with false.
        if (_currentMenuItemCell != menuItemCell)
        {
            // During a setup, leaving for Settings asks the user first. If the user declines,
            // selection, the current cell and the setup flag stay untouched.
            if (await ShouldExecuteNavigationAsync(menuItemCell.NavigationUrl))
            {
                MenuItems.ForEach((x) => x.IsSelected = false);
                menuItemCell.IsSelected = true;
                await NavigationService.NavigateAsync(menuItemCell.NavigationUrl);
                // The current cell is recorded only after navigation completes. The setup flag is
                // cleared next, so the rebuild below drops the Resume and Stop cells.
                _currentMenuItemCell = menuItemCell;

                _settingsManager.SetSettingValue(PreferenceConstants.IsConfiguringDevice, false);
            }
        }
        else
        {
            _eventAggregator.GetEvent<DisplayMenuEvent>().Publish(false);
        }

        // Needed because when changing language while a view model is not pushed to nav stack, the menu item does not get updated
        UpdateMenuItems(false);
    }

    /// <summary>
    /// Called when profile is tapped.
    /// </summary>
    /// <returns>A Task used for async/await</returns>
    private async Task OnNavigateToProfileAsync()
    {
        if (await ShouldExecuteNavigationAsync(NavigationUrls.Profile))
        {
            MenuItems.ForEach((x) => x.IsSelected = false);
            // Profile is not a menu cell, so no cell stays selected or current. The next tap on
            // any cell will therefore navigate.
            _currentMenuItemCell = null;
            await NavigationService.NavigateAsync(NavigationUrls.Profile);

            _settingsManager.SetSettingValue(PreferenceConstants.IsConfiguringDevice, false);
            UpdateMenuItems(false);
        }
    }

    /// <summary>
    /// Called when a device is starting the setup.
    /// </summary>
    /// <returns>A Task used for async/await</returns>
    private async Task OnStartSetupAsync()
    {
        _currentMenuItemCell = _startSetupCell;
        await NavigateToSelectDeviceType();
        // The rebuild selects the first cell of whichever list the settings now call for, which
        // replaces the Start Setup cell as current.
        UpdateMenuItems(true);
    }

    /// <summary>
    /// Called when a device is resuming the setup.
    /// </summary>
    private void OnResumeSetup()
    {
        _currentMenuItemCell = _resumeSetupCell;
        // Resume keeps the present page and only publishes DisplayMenuEvent with false.
        _eventAggregator.GetEvent<DisplayMenuEvent>().Publish(false);
    }

    /// <summary>
    /// Called when stop setup is pressed.
    /// </summary>
    /// <returns>A Task used for async/await</returns>
    private Task OnStopSetupAsync()
    {
        // With at least one device linked to the user, stopping returns to the dashboard. With
        // none, setup restarts at device type selection and Resume stays current. The
        // IsConfiguringDevice flag is not changed here.
        var hasAddedDevices = _deviceRepository.GetDevices(DeviceOriginEnum.LinkedToUser).IsNullOrEmpty() == false;
        if (hasAddedDevices)
        {
            _currentMenuItemCell = _dashboardCell;
            return NavigationService.NavigateAsync(NavigationUrls.Dashboard);
        }

        _currentMenuItemCell = _resumeSetupCell;
        return NavigateToSelectDeviceType();
    }

    /// <summary>
    /// Navigates to select device type
    /// </summary>
    /// <returns>A Task used for async/await</returns>
    private Task NavigateToSelectDeviceType()
    {
        // Clears the skip-button setting before every entry into device type selection, whether it
        // comes from Start Setup or Stop Setup.
        _settingsManager.SetSettingValue(PreferenceConstants.ShowSkipButtonOnConfigurationFlow, false);
        return NavigationService.NavigateAsync(NavigationUrls.MainPageSetupSelectDeviceType);
    }

    private void OnLanguageChanged()
    {
        // Cells are renamed in place rather than rebuilt, so list order and selection survive a
        // language change.
        _dashboardCell.Name = TxtHome;
        _settingsCell.Name = TxtSettings;
        _supportCell.Name = TxtSupport;
        _resumeSetupCell.Name = TxtResumeSetup;
        _stopSetupCell.Name = TxtStopSetup;
        _startSetupCell.Name = TxtStartSetup;
    }

    private void UpdateMenuItems(bool selectFirstMenuItem, MenuItemEnum? selectMenuItem = null)
    {
        // The setup flag is checked before linked devices, so a running setup shows Resume and
        // Stop even when devices exist. Example: flag false with two linked devices gives Home,
        // Settings, Support.
        var isConfiguringDevice = _settingsManager.GetSettingValue(PreferenceConstants.IsConfiguringDevice, false);
        var hasAddedDevices = _deviceRepository.GetDevices(DeviceOriginEnum.LinkedToUser).IsNullOrEmpty() == false;

        IList<MenuItemCell> configurationMenuItems;
        if (isConfiguringDevice)
        {
            configurationMenuItems = new List<MenuItemCell>
            {
                _resumeSetupCell,
                _stopSetupCell,
                _settingsCell,
                _supportCell
            };
        }
        else if (hasAddedDevices)
        {
            configurationMenuItems = new List<MenuItemCell>
            {
                _dashboardCell,
                _settingsCell,
                _supportCell
            };
        }
        else
        {
            configurationMenuItems = new List<MenuItemCell>
            {
                _startSetupCell,
                _settingsCell,
                _supportCell
            };
        }

        // The same collection instance is kept and only its contents are replaced, so bindings to
        // MenuItems stay attached.
        MenuItems.ReplaceWith(configurationMenuItems);

        // An explicit item takes priority over selectFirstMenuItem. If that item is absent from
        // the list, every cell ends up unselected and the current cell becomes null. If neither
        // argument is given, the flags and the current cell are left as they were.
        if (selectMenuItem != null)
        {
            var menuItem = selectMenuItem.Value;
            MenuItems.ForEach((x) => x.IsSelected = false);
            _currentMenuItemCell = MenuItems.FirstOrDefault(x => x.MenuItem == menuItem);

            if (_currentMenuItemCell != null)
            {
                _currentMenuItemCell.IsSelected = true;
            }
        }
        else if (selectFirstMenuItem)
        {
            MenuItems.ForEach((x) => x.IsSelected = false);
            // Every branch above builds a list of at least three cells, so First cannot throw
            // here.
            _currentMenuItemCell = MenuItems.First();
            _currentMenuItemCell.IsSelected = true;
        }
    }

    private Task<bool> ShouldExecuteNavigationAsync(string navigationUrl)
    {
        var isConfiguringDevice = _settingsManager.GetSettingValue(PreferenceConstants.IsConfiguringDevice, false);
        // Profile, Settings and Support ask for confirmation during a setup. Dashboard and any
        // other URL pass straight through, and so does every URL when no setup is running.
        var shouldShowMessage = navigationUrl.Equals(NavigationUrls.Profile) || navigationUrl.Equals(NavigationUrls.Settings);

        if (isConfiguringDevice && (shouldShowMessage || navigationUrl.Equals(NavigationUrls.Support)))
        {
            // Resolves to true when Continue is chosen, and the callers navigate only in that
            // case.
            return PageDialogService.DisplayAlertAsync(string.Empty, TxtConfigurationStopSetupMessage, TxtContinue, TxtCancel);
        }

        return Task.FromResult(true);
    }
}
