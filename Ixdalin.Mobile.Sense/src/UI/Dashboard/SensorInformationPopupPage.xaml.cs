/*
 * Builds a sensor information popup page by resolving its view model from the Prism container,
 * filling it with the sensor type, sensor info and an optional close callback, then binding the
 * page to it.
 */
using Prism.Ioc;
using Ixdalin.Mobile.Core.Ui.UI;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.IotData.Models;

namespace Ixdalin.Mobile.Sense.UI.Dashboard;

public partial class SensorInformationPopupPage : BaseContentPage
{
    public SensorInformationPopupPage(SensorType sensorType, SensorInfo sensorInfo, Action? onClose = null)
    {
        this.InitializeComponent();
        var vm = (SensorInformationPopupViewModel)ContainerLocator.Container.Resolve(typeof(SensorInformationPopupViewModel));
        vm.SensorType = sensorType;
        vm.SensorInfo = sensorInfo;
        vm.OnCloseAction = onClose;

        // Assigned after the properties are set, so the bindings read the values already in place.
        this.BindingContext = vm;
    }
}
