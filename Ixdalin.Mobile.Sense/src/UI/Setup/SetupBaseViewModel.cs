/*
 * Base view model for the setup steps: it takes settings, the device manager and the event
 * aggregator from the dependency container and decides whether a skip button is shown. Skipping
 * resets connectivity for all devices, clears three setup flags, returns to the devices list
 * without animation, and then publishes a menu change selecting Settings.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using Ixdalin.Mobile.Core.Logic.Managers;
using Ixdalin.Mobile.Sense.Constants;
using Ixdalin.Mobile.Sense.DependencyContainers.Interfaces;
using Ixdalin.Mobile.Sense.Events;
using Ixdalin.Mobile.Sense.Logic.Managers.Devices.Interfaces;
using Ixdalin.Mobile.Sense.Models.Enums;
using Ixdalin.Mobile.Sense.UI.Base;

namespace Ixdalin.Mobile.Sense.UI.Setup;

internal class SetupBaseViewModel : BaseViewModel
{
	private readonly IEventAggregator _eventAggregator;
	private bool _showSkipButton;

	protected ISettingsManager SettingsManager { get; }
	protected IDeviceManager DeviceManager { get; }

	public SetupBaseViewModel(ISetupBaseViewModelDependencyContainer dependencyContainer, bool showSkipButton = true) : base(dependencyContainer)
	{
		_eventAggregator = dependencyContainer.EventAggregator;
		DeviceManager = dependencyContainer.DeviceManager;
		SettingsManager = dependencyContainer.SettingsManager;
		// Both the stored setting and the constructor argument must be true; for example, the
		// setting true with showSkipButton false hides the button, and a missing setting reads as
		// false.
		ShowSkipButton = SettingsManager.GetSettingValue(PreferenceConstants.ShowSkipButtonOnConfigurationFlow, false) && showSkipButton;
		CommandSkip = new LockedAsyncCommand(OnSkipAsync);
	}

	public string TxtSkip => I18NManager.Translate("link_to_home_wifi_skip");

	public ICommand CommandSkip { get; }

	public bool ShowSkipButton
	{
		get => _showSkipButton;
		set => SetProperty(ref _showSkipButton, value);
	}

	protected virtual async Task OnSkipAsync()
	{
		// The flags are cleared before navigating, so the page reached next already sees the setup
		// as ended.
		DeviceManager.ResetConnectivityForAllDevices();
		SettingsManager.SetSettingValue(PreferenceConstants.IsReconfigureWifiFlow, false);
		SettingsManager.SetSettingValue(PreferenceConstants.ShowSkipButtonOnConfigurationFlow, false);
		SettingsManager.SetSettingValue(PreferenceConstants.IsConfiguringDevice, false);
		NavigationParameters parameters = new NavigationParameters();
		// Turns off the transition animation for this navigation.
		parameters.Add("animated", false);
		await NavigationService!.GoBackToAsync(NavigationUrls.SettingsMyDevices, parameters);
		// Published only after the navigation completes, so the menu switches once the devices
		// list is shown.
		_eventAggregator.GetEvent<MenuChangedEvent>().Publish(MenuItemEnum.Settings);
	}
}
