/*
 * Carries all state for the device overview page in one object. It holds the full device list and
 * a filtered copy chosen by the Filters key/value pairs, plus the Wi-Fi networks found, the home
 * Wi-Fi credentials and the current wizard step. It also holds the devices picked for an action
 * and the per-device configuration results. The online, linked and network counts are plain
 * integers set by whatever code fills the model, and nothing here keeps them in step with the
 * lists.
 */
namespace Ixdalin.Link.Models
{
    using Microsoft.AspNetCore.Builder;
    using Microsoft.AspNetCore.Hosting;
    using Microsoft.AspNetCore.Http;
    using Microsoft.Extensions.Configuration.UserSecrets;
    using Microsoft.Extensions.Hosting;


    using Ixdalin.Link.DeviceManager;
    using Ixdalin.Link.DeviceManager.Services.Devices.Queries.GetDevicesOverview;
    using Ixdalin.Link.DeviceManager.Services.Devices.Queries.GetSenseDeviceWiFiNetworks;
    using Ixdalin.Link.Infrastructure.Helpers;
    using Ixdalin.Link.Pages;
    using Ixdalin.Link.SenseDeviceAccessor;
    using Ixdalin.Link.Utilities.Entities;

    using FluentValidation;

    using MediatR;

    using Microsoft.AspNetCore.Diagnostics;
    using Microsoft.Extensions.DependencyInjection;
    using Microsoft.Extensions.Logging;

    using Newtonsoft.Json;

    using NeoSmart.Caching.Sqlite;

    using System.Net.Sockets;
    using Ixdalin.Link.DeviceManager.Services.Devices.Queries.GetDeviceInformationForLinkUserToDevice;

    public class DeviceOverviewPageModel
    {
        /// <summary>
        /// These two network lists have no initializer, so they stay null until assigned and must
        /// be checked before use.
        /// </summary>
        public List<string> NewDevicesNetworks { get; set; }
        public List<DeviceWiFiNetworkEntry> SenseDeviceNetworks { get; set; }
        /// <summary>
        /// This list starts empty, like the others initialized with [], so code can enumerate it or
        /// add to it without a null check.
        /// </summary>
        public List<DeviceOverviewEntry> UnFilteredDevices { get; set; } = [];
        public List<DeviceOverviewEntry> FilteredDevices { get; set; } = [];
        public Dictionary<string, string> Filters { get; set; } = [];
        /// <summary>
        /// A HomeWifiModel is created up front so Wi-Fi form fields can bind to it before any value
        /// has been entered.
        /// </summary>
        public HomeWifiModel HomeWiFi { get; set; } = new HomeWifiModel();
        public int OnlineCount { get; set; }
        public int OfflineCount { get; set; }
        public int LinkedCount { get; set; }
        public int UnLinkedCount { get; set; }
        public int LocalNetworkCount { get; set; }
        public int OtherNetworkCount { get; set; }
        /// <summary>
        /// These nullable fields stay null until the local network, the connected SSID or the
        /// device credentials are known.
        /// </summary>
        public NetworkInfo? LocalNetworkInfo { get; set; }
        public string? ConnectedSSID { get; set; }
        public string? DeviceApiKey { get; set; }
        public string? DeviceName { get; set; }
        /// <summary>
        /// Until set, this holds the enum's zero value.
        /// </summary>
        public WizardStates CurrentWizardState { get; set; }
        public List<DeviceOverviewEntry> DevicesToAct { get; set; } = [];
        public List<DeviceForConfigurationViewModel> DevicesForConfiguration { get; set; } = [];
        /// <summary>
        /// This has no initializer and stays null until a configuration form is set up.
        /// </summary>
        public ConfigureDeviceViewModel ConfigureDeviceModel { get; set; }

        public bool DevicesConfigurationFinished { get; set; }
        public bool IsReconfigureWiFi { get;set; }
        public DeviceInformationForLinkUserToDeviceEntry? DeviceInfo { get; set; }
    }
}
