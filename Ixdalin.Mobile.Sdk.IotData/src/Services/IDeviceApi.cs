/*
 * Describes the device endpoints of the backend as a Refit interface and a public service contract
 * over the same operations. IDeviceApi has no access modifier, so it is internal to this assembly
 * and holds the HTTP routes. IDeviceService is public and works in SDK model types such as Device,
 * DeviceDetails and Component rather than the DTOs the routes send and receive. Route placeholders
 * in braces are filled from the parameter of the same name.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Refit;
using Ixdalin.DeviceCommunicator.Dto;
using Ixdalin.Mobile.Sdk.Core.Api;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.IotData.Models;
using Ixdalin.Mobile.Sdk.IotData.Requests;

namespace Ixdalin.Mobile.Sdk.IotData.Services
{
	/// <summary>
	/// Applies the Accept header to every method in the interface.
	/// </summary>
	[Headers("Accept: application/json")]
	interface IDeviceApi
	{
		[Post("/api/devices/devices-for-user")]
		Task<UserDeviceList> GetCurrentUserDevicesAsync([Body] UserDevicesRequest request);

		[Post("/api/devices/devices-for-user-detailed")]
		Task<UserDeviceDetailedList> GetCurrentUserDevicesDetailedAsync([Body] UserDevicesRequest request);

		/// <summary>
		/// Shares its path with the next method: GET reads the details and POST writes them.
		/// </summary>
		[Get("/api/devices/{deviceId}/user-details")]
		Task<DeviceDetailsDto> GetDeviceUserDetailsAsync(Guid deviceId);

		[Post("/api/devices/{deviceId}/user-details")]
		Task<SuccessResponse> UpdateDeviceAddressAsync(Guid deviceId, [Body] DeviceDetails deviceDetails);

		/// <summary>
		/// The {warrantynumber} placeholder must match the parameter name, so renaming either one
		/// breaks the route.
		/// </summary>
		[Get("/api/devices/{warrantynumber}/claim-details")]
		Task<DeviceDetailsDto> GetDeviceDetailsByWarrantyAsync(string warrantynumber);

		[Put("/api/devices/{deviceId}/hardware-units")]
		Task<SuccessResponse> UpsertComponents(Guid deviceId, [Body] List<ComponentDto> components);

		/// <summary>
		/// This DELETE still carries a JSON body with the unlink data.
		/// </summary>
		[Delete("/api/devices/user-roles/delete")]
		Task<SuccessResponse> UnlinkCurrentUserFromDeviceAsync([Body] UserUnlinkFromDeviceDto request);

		[Post("/api/devices/user-roles/add")]
		Task<DeviceLinkedResponse> LinkUserToDeviceAsync([Body] UserLinkToDeviceDto request);

		[Post("/api/devices/add-measurement/waves")]
		Task<SuccessResponse> AddMeasurementWavesAsync([Body] AddMeasurementWavesRequest request);

		[Post("/api/devices/add-measurement/sense")]
		Task<SuccessResponse> AddMeasurementSenseAsync([Body] AddMeasurementSenseRequest request);

		[Post("/api/devices/user-roles/add-trusted-owner")]
		Task<object> AddTrustedOwner(UserClaimDeviceRequest request);
	}

	public interface IDeviceService
	{
		Task<List<Device>> GetCurrentUserDevicesAsync(UserDevicesRequest request);
		Task<List<DeviceDetails>> GetCurrentUserDevicesDetailedAsync(UserDevicesRequest request);
		Task<DeviceDetails> GetDeviceDetailsAsync(Guid deviceId);
		Task<Guid> GetDeviceIdByWarrantyAsync(string warrantyNumber);
		/// <summary>
		/// Takes a device type and an array of warranty numbers, and returns network info as nested
		/// lists.
		/// </summary>
		Task<List<List<DeviceNetworkInfo>>> GetDeviceNetworkInfoAsync(DeviceType deviceType, string[] warranties);
		Task<SuccessResponse> UpdateDeviceDetailsAsync(Guid deviceId, DeviceDetails deviceDetails);
		Task<SuccessResponse> UnlinkCurrentUserFromDeviceAsync(UserUnlinkFromDeviceRequest request);
		Task<DeviceLinkedResponse> LinkUserToDeviceAsync(UserLinkToDeviceRequest request);
		Task<SuccessResponse> ClaimDeviceForUserAsync(UserClaimDeviceRequest request);
		Task<SuccessResponse> SetDeviceComponentsAsync(Guid deviceId, List<Component> components);
		Task<SuccessResponse> ReportWavesCalibrationAsync(ReportWavesCalibrationRequest request);
		Task<SuccessResponse> ReportSenseSetupAsync(ReportSenseSetupRequest request);
	}
}
