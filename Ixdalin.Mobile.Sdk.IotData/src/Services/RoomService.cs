/*
 * Fetches a room and adds components to a room through a Refit client, wrapping each call in the
 * base class ApiRequest helper and mapping the room DTO to the Room model.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Prism.Ioc;
using Refit;
using Ixdalin.Mobile.Sdk.Core.Services;
using Ixdalin.Mobile.Sdk.Core.Api;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.IotData.Mappers;
using Ixdalin.Mobile.Sdk.IotData.Models;

namespace Ixdalin.Mobile.Sdk.IotData.Services
{
    internal class RoomService : BaseService, IRoomService
    {
        private readonly IRoomApi _roomApi;

        public RoomService()
        {
            // The Newtonsoft serializer is set so the JsonProperty names on RoomDto, such as
            // roomId and hardwareUnitIds, are honored when reading responses.
            _roomApi = RestServiceFactory.CreateService<IRoomApi>(ApiConfigurationConstants.Mylio, new RefitSettings
            {
                ContentSerializer = new NewtonsoftJsonContentSerializer()
            });
        }

        public async Task<Room> GetRoomAsync(Guid roomId)
        {
            var room = await ApiRequest(_roomApi.GetRoomAsync(roomId)).ConfigureAwait(false);
            // A null response yields null rather than a mapped room.
            return room == null ? null : RoomMapper.ToModel(room);
        }

        public async Task<SuccessResponse> AddComponents(Guid roomId, List<Guid> componentIds)
        {
            return await ApiRequest(_roomApi.AddComponents(roomId, componentIds)).ConfigureAwait(false);
        }

        public Task<SuccessResponse> RemoveComponents(Guid roomId, List<Guid> componentIds)
        {
            throw new NotImplementedException();
        }
    }
}
