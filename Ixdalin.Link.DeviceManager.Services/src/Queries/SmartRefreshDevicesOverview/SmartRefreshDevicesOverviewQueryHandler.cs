/*
 * Appends one device to an existing overview list and sorts the list again, without calling any
 * accessor. The new entry copies the configuration and identity fields from DeviceToUpdate one by
 * one and has IsInMyLio and IsOnline set to true. No entry already in the list is matched or
 * removed, so a device already present appears twice.
 */
using MediatR;
using System.Collections.Generic;
using AutoMapper;
using Ixdalin.Link.DeviceManager.Services.Devices.Queries.GetDevicesOverview;
using Ixdalin.Link.Utilities.Extensions.Result;
using Ixdalin.Link.Utilities.Extensions.Linq;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;

namespace Ixdalin.Link.DeviceManager.Services.Devices.Queries.SmartRefreshDevicesOverview
{
    public class SmartRefreshDevicesOverviewQueryHandler : IRequestHandler<SmartRefreshDevicesOverviewQuery, Result<List<DeviceOverviewEntry>>>
    {
        public SmartRefreshDevicesOverviewQueryHandler()
        {
        }

        public async Task<Result<List<DeviceOverviewEntry>>> Handle(SmartRefreshDevicesOverviewQuery request, CancellationToken cancellationToken)
        {
            // DeviceToUpdate and its Configuration must be non-null; a null throws here and
            // nothing catches it. A field added to DeviceConfigurationEntry or DeviceOverviewEntry
            // has to be copied here as well, or it stays at its default.
            request.InitialList.Add(new() {
                Configuration = new DeviceConfigurationEntry()
                {
                    LedIntervalType = request.DeviceToUpdate.Configuration.LedIntervalType,
                    LedIntervalEvery = request.DeviceToUpdate.Configuration.LedIntervalEvery,
                    LedIntensity = request.DeviceToUpdate.Configuration.LedIntensity,
                    SensorType = request.DeviceToUpdate.Configuration.SensorType,
                    Temperature = request.DeviceToUpdate.Configuration.Temperature,
                    H2o = request.DeviceToUpdate.Configuration.H2o,
                    Voc = request.DeviceToUpdate.Configuration.Voc,
                    Co2 = request.DeviceToUpdate.Configuration.Co2,
                    Lux = request.DeviceToUpdate.Configuration.Lux,
                    Noise = request.DeviceToUpdate.Configuration.Noise,
                    CO2ThresholdsStart = request.DeviceToUpdate.Configuration.CO2ThresholdsStart,
                    CO2ThresholdsEnd = request.DeviceToUpdate.Configuration.CO2ThresholdsEnd,
                    Name = request.DeviceToUpdate.Configuration.Name
                },
                Description = request.DeviceToUpdate.Description,
                DeviceId = request.DeviceToUpdate.DeviceId,
                SerialNumber = request.DeviceToUpdate.SerialNumber,
                WarrantyNumber = request.DeviceToUpdate.WarrantyNumber,
                IpAddress = request.DeviceToUpdate.IpAddress,
                Network = request.DeviceToUpdate.Network,
                IsInMyLio = true,
                IsOnline = true,
                MacAddress = request.DeviceToUpdate.MacAddress,
                ProductFamily = request.DeviceToUpdate.ProductFamily,
                ConfigurationStr = request.DeviceToUpdate.ConfigurationStr
            });

                        // ToList builds a new list. The list the caller passed keeps the appended
                        // entry at its end in the old order, while request.InitialList now points
                        // at the sorted copy ordered by Description.
                        request.InitialList = request.InitialList
                                                     .OrderByNatural(x => x.Description)
                                                     .ToList();

            // The returned list is that sorted copy; whenever the handler does not throw, the
            // result is a success.
            return Result.Ok(request.InitialList);
        }
    }
}
