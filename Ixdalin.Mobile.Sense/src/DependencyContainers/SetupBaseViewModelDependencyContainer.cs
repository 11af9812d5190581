/*
 * Adds settings, device, event-aggregator and device Wi-Fi settings managers to the base service
 * bundle behind ISetupBaseViewModelDependencyContainer. Through the using alias, IPopupPageManager
 * means the Sense.Managers type.
 */
using Prism.Events;
using Prism.Navigation;
using Prism.Services;
using Ixdalin.Mobile.Core.Logic.Managers;
using Ixdalin.Mobile.Core.Ui.Managers;
using Ixdalin.Mobile.Sdk.Core.Logging;
using Ixdalin.Mobile.Sense.DependencyContainers.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Managers.Devices.Interfaces;
using Ixdalin.Mobile.Sense.Managers;
using IPopupPageManager = Ixdalin.Mobile.Sense.Managers.IPopupPageManager;

namespace Ixdalin.Mobile.Sense.DependencyContainers;

public class SetupBaseViewModelDependencyContainer : BaseViewModelDependencyContainer, ISetupBaseViewModelDependencyContainer
{
    /// <summary>
    /// The five shared services go to the base constructor and the four extra managers are stored
    /// here. The logger comes last in this parameter list, after the extra managers, so callers
    /// must not assume the base order.
    /// </summary>
    public SetupBaseViewModelDependencyContainer(INavigationService navigationService, II18nManager i18NManager, IPopupPageManager popupPageManager, IPageDialogService pageDialogService, ISettingsManager settingsManager, IDeviceManager deviceManager, IEventAggregator eventAggregator, IDeviceWifiSettingsManager deviceWifiSettingsManager, ILogger logger) : base(navigationService, i18NManager, popupPageManager, pageDialogService, logger)
    {
        SettingsManager = settingsManager;
        DeviceManager = deviceManager;
        EventAggregator = eventAggregator;
        DeviceWifiSettingsManager = deviceWifiSettingsManager;
    }

    public ISettingsManager SettingsManager { get; }

    public IDeviceManager DeviceManager { get; }

    /// <summary>
    /// Prism aggregator through which pub-sub events such as DisplayMenuEvent are published and
    /// subscribed.
    /// </summary>
    public IEventAggregator EventAggregator { get; }

    public IDeviceWifiSettingsManager DeviceWifiSettingsManager { get; }
}
