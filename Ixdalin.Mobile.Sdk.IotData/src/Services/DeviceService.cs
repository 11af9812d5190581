/*
 * Wraps the current user's device API calls. These cover listing devices, linking and unlinking,
 * updating details and components, looking up devices by warranty number, claiming devices, and
 * reporting Waves calibration and Sense setup measurements. Many methods convert request models to
 * DTOs with mapper extensions, pass the API task through the inherited ApiRequest helper, and map
 * results back to SDK models. The two measurement reports are built by hand into nested request
 * bodies. ClaimDeviceForUserAsync calls the API directly and turns a validation error into a
 * failed SuccessResponse.
 */
using System.Globalization;
using Ixdalin.Mobile.Sdk.IotData.Models.DeviceSync;

namespace Ixdalin.Mobile.Sdk.IotData.Services;

using Core;
using Core.Api;
using Core.Models;
using IotData.Mappers;
using IotData.Models;
using IotData.Requests;
using Refit;

public class DeviceService : BaseService, IDeviceService
{
    /// <summary>
    /// Created once per service instance against the Mylio API configuration, using Newtonsoft JSON
    /// serialization.
    /// </summary>
    private readonly IDeviceApi _myLioDeviceApi;

    public DeviceService()
    {
        _myLioDeviceApi = RestServiceFactory.CreateService<IDeviceApi>(ApiConfigurationConstants.Mylio, new RefitSettings { ContentSerializer = new NewtonsoftJsonContentSerializer() });
    }

    public async Task<List<Device>?> GetCurrentUserDevicesAsync(UserDevicesRequest request)
    {
        var devices = await ApiRequest(_myLioDeviceApi.GetCurrentUserDevicesAsync(request)).ConfigureAwait(false);

        // A null response or a null Devices list gives null, not an empty list.
        return devices?.Devices?.Select(c => c.ToModel()).ToList();
    }

    public async Task<List<DeviceDetails>?> GetCurrentUserDevicesDetailedAsync(UserDevicesRequest request)
    {
        var devices = await ApiRequest(_myLioDeviceApi.GetCurrentUserDevicesDetailedAsync(request)).ConfigureAwait(false);

        return devices?.Devices?.Select(c => c.ToModel()).ToList();
    }

    public async Task<DeviceLinkedResponse?> LinkUserToDeviceAsync(UserLinkToDeviceRequest request)
    {
        var body = request.ToUserLinkToDeviceDto();

        return await ApiRequest(_myLioDeviceApi.LinkUserToDeviceAsync(body)).ConfigureAwait(false);
    }

    public async Task<SuccessResponse?> SetDeviceComponentsAsync(Guid deviceId, List<Component> components)
    {
        // Each component is converted to its DTO before the upsert call.
        var componentsDtos = components.Select(c => c.ToComponentDto()).ToList();
        return await ApiRequest(_myLioDeviceApi.UpsertComponents(deviceId, componentsDtos)).ConfigureAwait(false);
    }

    public async Task<SuccessResponse?> UnlinkCurrentUserFromDeviceAsync(UserUnlinkFromDeviceRequest request)
    {
        var body = request.ToUserUnlinkFromDeviceDto();
        return await ApiRequest(_myLioDeviceApi.UnlinkCurrentUserFromDeviceAsync(body)).ConfigureAwait(false);
    }

    public async Task<SuccessResponse?> UpdateDeviceDetailsAsync(Guid deviceId, DeviceDetails deviceDetails)
    {
        // The details model is sent as it is, with no mapping, to the address update endpoint.
        return await ApiRequest(_myLioDeviceApi.UpdateDeviceAddressAsync(deviceId, deviceDetails)).ConfigureAwait(false);
    }

    public async Task<SuccessResponse?> ReportWavesCalibrationAsync(ReportWavesCalibrationRequest report)
    {
        // RequestedFlowRate fills both ExtractionConcepted and TotalConceptedRoomFlow. The room
        // type is sent as the enum's ToString text.
        var body = new AddMeasurementWavesRequest
        {
            DeviceMeasurement = new DeviceMeasurementRequestBody
            {
                Device = new DeviceMeasurement
                {
                    State = report.State,
                    Address = report.InstallationAddress,
                    SerialNumber = report.SerialNumber,
                    WarrantyNumber = report.WarrantyNumber,
                    FirmwareVersion = report.FirmwareVersion,
                    MacAddress = report.MacAddress,
                    ProductFamily = report.ProductFamily
                },
                MeasurementInfo = new DeviceMeasurementInfo
                {
                    MeasurementDate = report.CalibrationDate.ToLocalTime().ToString("dd/MM/yyyy HH:mm:ss", CultureInfo.InvariantCulture),
                    Data = new DeviceMeasurementData
                    {
                        TotalPressure = report.CalibrationResult.ActualPressure,
                        OutputFlowResult = new DeviceMeasurementOutputFlowResult
                        {
                            ExtractionConcepted = report.CalibrationResult.RequestedFlowRate,
                            RoomType = report.RoomType.ToString(),
                        },
                        TotalConceptedRoomFlow = report.CalibrationResult.RequestedFlowRate
                    }
                },
            }
        };

        // A customer block is attached only when a name is given, and its Id is always null.
        if (!string.IsNullOrEmpty(report.CustomerName))
        {
            body.DeviceMeasurement.Customer = new Customer
            {
                Name = report.CustomerName,
                Id = null
            };
        }

        return await ApiRequest(_myLioDeviceApi.AddMeasurementWavesAsync(body)).ConfigureAwait(false);
    }

    public async Task<SuccessResponse?> ReportSenseSetupAsync(ReportSenseSetupRequest report)
    {
        // Unlike the Waves report, the state here is fixed and does not come from the request.
        var body = new AddMeasurementSenseRequest
        {
            DeviceMeasurement = new SenseMeasurementRequestBody
            {
                Device = new DeviceMeasurement
                {
                    Information = report.Information,
                    MacAddress = report.MacAddress,
                    SerialNumber = report.SerialNumber,
                    WarrantyNumber = report.WarrantyNumber,
                    FirmwareVersion = report.FirmwareVersion,
                    State = DeviceMeasurementStateEnum.InstalledWithSuccess,
                    ProductFamily = report.ProductFamily,
                    Address = report.InstallationAddress
                },
                MeasurementInfo = new SenseMeasurementInfo
                {
                    MeasurementDate = report.SetupDate.ToLocalTime().ToString("dd/MM/yyyy HH:mm:ss", CultureInfo.InvariantCulture),
                    Notes = report.Notes,
                    Data = new SenseMeasurementData
                    {
                        SensorTypes = report.SensorTypes,
                        RoomType = report.RoomType,
                        BuildingType = report.BuildingType,
                        ZoneSize = report.ZoneSize,
                        Occupation = report.Occupation,
                        Questions = new List<KeyValuePair<string, string>>
                        {
                            new("possibility_to_ventilate", report.PossibilityToVentilate.ToString())
                        }
                    }
                }
            }
        };

        if (!string.IsNullOrEmpty(report.CustomerName))
        {
            body.DeviceMeasurement.Customer = new Customer
            {
                Name = report.CustomerName,
                Id = null
            };
        }

        return await ApiRequest(_myLioDeviceApi.AddMeasurementSenseAsync(body)).ConfigureAwait(false);
    }

    public async Task<DeviceDetails?> GetDeviceDetailsAsync(Guid deviceId)
    {
        var details = await ApiRequest(_myLioDeviceApi.GetDeviceUserDetailsAsync(deviceId)).ConfigureAwait(false);

        // The mapper is handed the API result even when that result is null.
        return DeviceDetailsMapper.ToModel(details);
    }


    public async Task<Guid> GetDeviceIdByWarrantyAsync(string warrantyNumber)
    {
       var details = await ApiRequest(_myLioDeviceApi.GetDeviceDetailsByWarrantyAsync(warrantyNumber)).ConfigureAwait(false);

        // Assumes ApiRequest returned a value; a null result would throw when Id is read.
        return details!.Id;
    }

    public async Task<SuccessResponse?> ClaimDeviceForUserAsync(UserClaimDeviceRequest request)
    {
        // Skips the ApiRequest wrapper so the raw response object can be checked by its runtime
        // type.
        var response = await _myLioDeviceApi.AddTrustedOwner(request).ConfigureAwait(false);

        // This is an exact type comparison, so a subclass of SuccessResponse would not match and
        // would go to the cast below.
        if (response.GetType() == typeof(SuccessResponse))
        {
            return response as SuccessResponse;
        }

        // Any other response is treated as a ValidationErrorResponse. The first error's message,
        // with a period appended, becomes the message of a response marked unsuccessful.
        var failure = (ValidationErrorResponse)response;

        return new SuccessResponse
        {
            Message = failure.Errors.FirstOrDefault().Message + ".",
            Success = false
        };
    }

    public async Task<List<List<DeviceNetworkInfo>>> GetDeviceNetworkInfoAsync(DeviceType deviceType, string[] warrantyNumbers)
    {
        // Gets one entry per warranty number, in input order. The requests run one after another.
        var ipList = new List<List<DeviceNetworkInfo>>();

        foreach (var warrantyNumber in warrantyNumbers)
        {
            var response = await ApiRequest(_myLioDeviceApi.GetDeviceDetailsByWarrantyAsync(warrantyNumber));
            // A null response or a null network list is added as a null entry.
            ipList.Add(response?.DeviceNetworkInfos);
        }

        return ipList;
    }

}
