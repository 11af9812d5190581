using Prism.Events;
using Ixdalin.Mobile.Core.Logic.Managers;
using Ixdalin.Mobile.Core.Ui.Managers;
using Ixdalin.Mobile.Sense.Logic.Managers.Devices.Interfaces;

namespace Ixdalin.Mobile.Sense.DependencyContainers.Interfaces;

/// <summary>
/// Adds the settings, device, event and Wi-Fi settings services that the setup steps share.
/// </summary>
public interface ISetupBaseViewModelDependencyContainer : IBaseViewModelDependencyContainer
{
    ISettingsManager SettingsManager { get; }
    IDeviceManager DeviceManager { get; }
    IEventAggregator EventAggregator { get; }
    IDeviceWifiSettingsManager DeviceWifiSettingsManager { get; }
}
