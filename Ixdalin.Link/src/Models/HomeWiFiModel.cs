/*
 * Two plain data holders used by the device pages. DeviceForConfigurationViewModel describes one
 * device's row while it is being configured: its name, address, network, status and any error
 * text. HomeWifiModel holds the home network SSID, credentials and security type, plus whether to
 * remember the network and password. DeviceOverviewPageModel keeps one HomeWifiModel and a list of
 * DeviceForConfigurationViewModel rows.
 */
namespace Ixdalin.Link.Models
{
    using Microsoft.AspNetCore.Builder;
    using Microsoft.AspNetCore.Hosting;
    using Microsoft.AspNetCore.Http;
    using Microsoft.Extensions.Configuration.UserSecrets;
    using Microsoft.Extensions.Hosting;


    using Ixdalin.Link.DeviceManager;
    using Ixdalin.Link.Infrastructure.Helpers;
    using Ixdalin.Link.Utilities.Entities;

    using ElectronNET.API;
    using ElectronNET.API.Entities;

    using Microsoft.AspNetCore.Diagnostics;
    using Microsoft.Extensions.DependencyInjection;
    using Microsoft.Extensions.Logging;

    using Newtonsoft.Json;

    using NeoSmart.Caching.Sqlite;

    using Ixdalin.Mobile.Sdk.VentilationControl.Enums;

    public class DeviceForConfigurationViewModel
    {
        public string Name { get; set; }
        public string IpAddress { get; set; }
        public string Network { get; set; }
        public string Status { get; set; }
        public string Error { get; set; }
        /// <summary>
        /// This is nullable and stays null until a device identifier is known for the row.
        /// </summary>
        public Guid? DeviceId { get; set; }

    }
    public class HomeWifiModel
    {
        public string SSID { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        /// <summary>
        /// Until set, this holds the zero value of WifiSecurityEnum.
        /// </summary>
        public WifiSecurityEnum WifiSecurity { get; set; }

        public bool RememberNetwork { get; set; }
        public bool RememberPassword { get; set; }
    }
}
