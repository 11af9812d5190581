namespace Ixdalin.Link.Infrastructure.Helpers;

/// <summary>
/// The screen the main modal shows, in the order the add-device wizard reaches them, then the link, unlink and
/// configuration screens. The first member is the default, so a new page model starts at the scan screen.
/// </summary>
public enum WizardStates
{
    ScanningNewSenseDevices,
    NoNewSenseDevicesFound,
    FoundNewSenseDevices,
    ConnectingToSenseDevice,
    ConnectionToSenseDeviceFail,
    SenseDeviceAuthorization,
    SetSenseDeviceName,
    SenseDeviceSuccessfullyAuthorized,
    ScanningSenseDeviceWiFiNetworks,
    SelectWiFiToConnectSenseDevice,
    EnterWiFiPassword,
    ConnectingSenseDeviceToWiFi,
    ConnectingSenseDeviceToWiFiFail,
    NetworkDoesNotMeetPrerequisites,
    ConnectingSenseDeviceToMyLio,
    ConnectingMyLioFail,
    ConnectedSenseDeviceToWiFiAndMyLio,
    ConnectedSenseDeviceToWiFi,
    LinkingDeviceToMyLio,
    LinkingDeviceToMyLioFail,
    LinkingDeviceToMyLioSuccess,
    LinkingDeviceToMyLioFailNoDevices,
    UnLinkFromMyLio,
    UnLinkFromMyLioFail,
    UnLinkFromMyLioSuccess,
    UnLinkFromMyLioFailNoDevices,
    ConfigureDevice,
    ConfigureDeviceProcess,
    ConfigureDeviceFailNoDevices
}
