/*
 * Follows a Sense setup report from finishing the configuration to the cloud. The report is
 * queued, resent on each SyncReports while the cloud answers success false, and dropped once
 * accepted. Its city id is resolved at send time through the search callback.
 */
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sense.Logic.Devices.Enums;
using Ixdalin.Mobile.Sense.Logic.Devices.Sense.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Managers.Devices.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Managers.Interfaces;
using Device = Ixdalin.Mobile.Sdk.Core.Models.Device;

namespace Ixdalin.Mobile.Tests.SenseLogic;

[Collection("Sense logic")]
public class ReportTests
{
    private const string SenseMeasurement = "/mylio/api/devices/add-measurement/sense";

    [Fact]
    public async Task AFinishedSenseSetupIsQueuedAndSentUntilTheCloudAcceptsIt()
    {
        var accepted = false;
        // The body is read from accepted on each call, so flipping the flag changes the answer
        // mid-test.
        using var host = new SenseLogicHost(c => c.Path == SenseMeasurement
            ? (200, $$"""{"success":{{(accepted ? "true" : "false")}}}""") : (404, "{}"));
        var reports = host.Resolve<IReportManager>();
        var device = host.Resolve<IDeviceFactory>().CreateDeviceFor(
            new Device { DeviceId = Guid.NewGuid(), DeviceType = DeviceType.Sense, SerialNumber = "S-77", FirmwareVersion = "1.2.0" },
            DeviceConnectivityEnum.LocalAPI, DeviceOriginEnum.LocalConnection);
        var configuration = (ISenseConfigurationManager)device.ConfigurationManager;
        var cityId = Guid.NewGuid();

        configuration.StartConfiguringDevice();
        // Set while the device is unreachable: the report still takes the address, whose city id
        // is looked up when the report is sent.
        await configuration.UpdateGlobalConstellationAddressAsync(new Address
        {
            Country = new Country { Code = "BE" },
            City = new City { Name = "Gent", PostalCode = "9000" },
        });
        configuration.FinishConfiguration();
        // Two cities share the name but only the one with postal code 9000 has cityId, so finding
        // cityId in the body shows matching by postal code.
        City[] SearchCities(string name) => [new City { Id = Guid.NewGuid(), Name = name, PostalCode = "9999" }, new City { Id = cityId, Name = name, PostalCode = "9000" }];

        // Two posts while success is false show that a refused report stays queued and is sent
        // again.
        Assert.True(await host.WaitForCallsAsync(SenseMeasurement, 2, () => reports.SyncReports(SearchCities)));
        accepted = true;
        Assert.True(await host.WaitForCallsAsync(SenseMeasurement, 3, () => reports.SyncReports(SearchCities)));
        Assert.Contains("S-77", host.Calls.Last().Body);
        Assert.Contains(cityId.ToString(), host.Calls.Last().Body);
        Assert.Contains("\"Residential\"", host.Calls.Last().Body);

        // Once accepted the report leaves the queue.
        Assert.False(await host.WaitForCallsAsync(SenseMeasurement, 4, () => reports.SyncReports(SearchCities), 15));

        // An address without a country is sent too.
        var noCountry = (ISenseConfigurationManager)host.Resolve<IDeviceFactory>().CreateDeviceFor(
            new Device { DeviceId = Guid.NewGuid(), DeviceType = DeviceType.Sense, SerialNumber = "S-78", FirmwareVersion = "1.2.0" },
            DeviceConnectivityEnum.LocalAPI, DeviceOriginEnum.LocalConnection).ConfigurationManager;
        noCountry.StartConfiguringDevice();
        await noCountry.UpdateGlobalConstellationAddressAsync(new Address { City = new City { Name = "Gent", PostalCode = "9000" } });
        noCountry.FinishConfiguration();
        // This fourth post comes from the second device's report, S-78.
        Assert.True(await host.WaitForCallsAsync(SenseMeasurement, 4, () => reports.SyncReports(SearchCities)));
        Assert.Contains("S-78", host.Calls.Last().Body);
    }
}
