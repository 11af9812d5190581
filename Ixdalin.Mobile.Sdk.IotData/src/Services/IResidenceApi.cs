/*
 * Describes residence and room endpoints as an internal Refit interface plus a public
 * IResidenceService. Residences are listed, read, created, updated and deleted. Rooms are read per
 * residence, created under a residence and deleted by their own id, and a device can be moved to
 * another residence. The service takes plain values such as a name, a RoomType and component ids,
 * and returns Core.Models types rather than DTOs.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Refit;
using Ixdalin.Mobile.Sdk.Core.Api;
using Ixdalin.Mobile.Sdk.IotData.Models;
using Ixdalin.Mobile.Sdk.IotData.Requests;
using Ixdalin.Mobile.Sdk.IotData.Responses;

namespace Ixdalin.Mobile.Sdk.IotData.Services
{
	[Headers("Accept: application/json")]
	interface IResidenceApi
	{
		[Get("/api/residences")]
		Task<List<ResidenceDto>> GetCurrentUserResidencesAsync();

		[Get("/api/residences/{residenceId}")]
		Task<ResidenceDetailsDto> GetResidenceAsync(Guid residenceId);

		[Get("/api/residences/{residenceId}/rooms")]
		Task<List<RoomDto>> GetResidenceRoomsAsync(Guid residenceId);

		/// <summary>
		/// Create and update post to the same route; only the type of the request body differs
		/// between them.
		/// </summary>
		[Post("/api/residences/save")] 
		Task<SuccessResponse> CreateResidenceAsync([Body] CreateResidenceRequest request);

		[Post("/api/residences/save")]
		Task<SuccessResponse> UpdateResidenceAsync([Body] UpdateResidenceRequest request);

		[Post("/api/residences/hardware-units/change-residence")]
		Task<MoveDeviceToResidenceSuccessResponse> MoveDeviceToAnotherResidenceAsync([Body] ChangeDeviceResidenceRequest request);

		[Delete("/api/residences/{residenceId}")]
		Task<SuccessResponse> DeleteResidenceAsync(Guid residenceId);

		/// <summary>
		/// Rooms are created and deleted through the hardware-unit-group routes, not under /rooms.
		/// </summary>
		[Post("/api/residences/hardware-unit-group")]
		Task<CreateRoomSuccessResponse> CreateResidenceRoom([Body] CreateResidenceRoomRequest request);

		[Delete("/api/residences/hardware-unit-group/{roomId}")]
		Task<SuccessResponse> DeleteRoomAsync(Guid roomId);
    }

	public interface IResidenceService
	{
		Task<List<Core.Models.Residence>> GetCurrentUserResidencesAsync();
		Task<Core.Models.Residence> GetResidenceAsync(Guid residenceId);
		Task<SuccessResponse> CreateResidenceAsync(string name);
		Task<SuccessResponse> UpdateResidenceAsync(Guid residenceId, string name);
		Task<SuccessResponse> DeleteResidenceAsync(Guid residenceId);
		/// <summary>
		/// Passes the component ids together with the room name and type.
		/// </summary>
		Task<CreateRoomSuccessResponse> CreateResidenceRoom(Guid residenceId, string roomName, Core.Models.RoomType roomType, IEnumerable<Guid> componentIds);
		Task<SuccessResponse> UpdateResidenceRoom(Guid residenceId, Guid roomId, string roomName, Core.Models.RoomType roomType, IEnumerable<Guid> componentIds);
		Task<List<Core.Models.Room>> GetResidenceRoomsAsync(Guid residenceId);
        Task<MoveDeviceToResidenceSuccessResponse> MoveDeviceToAnotherResidenceAsync(Guid deviceId, Guid residenceId);
		Task<SuccessResponse> DeleteRoomAsync(Guid roomId);
    }
}
