/*
 * Internal Refit interface for reading a room and adding components to it, plus a public
 * IRoomService that also declares removal.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Refit;
using Ixdalin.Mobile.Sdk.Core.Api;
using Ixdalin.Mobile.Sdk.IotData.Models;

namespace Ixdalin.Mobile.Sdk.IotData.Services
{
	[Headers("Accept: application/json")]
	interface IRoomApi
	{
		[Get("/api/rooms/{roomId}")]
		Task<RoomDto> GetRoomAsync(Guid roomId);

		/// <summary>
		/// The PUT sends the component ids as a JSON array in the body.
		/// </summary>
		[Put("/api/rooms/{roomId}/hardware-units")]
		Task<SuccessResponse> AddComponents(Guid roomId, [Body] List<Guid> componentIds);
	}

	public interface IRoomService
	{
		Task<Core.Models.Room> GetRoomAsync(Guid roomId);
		Task<SuccessResponse> AddComponents(Guid roomId, List<Guid> componentIds);
		Task<SuccessResponse> RemoveComponents(Guid roomId, List<Guid> componentIds); 
	}
}
