/*
 * Creates, reads, updates and deletes residences and their rooms, and moves devices between
 * residences, through a Refit REST client. The client is built once in the constructor. Each
 * method builds a request object where the call needs a body and awaits the call through the
 * inherited ApiRequest. Read methods map the response DTOs into models with ResidenceMapper or
 * RoomMapper. Write methods return the success response, which for room updates is reduced to its
 * Success flag.
 */
using Ixdalin.Mobile.Sdk.Core.Api;
using Ixdalin.Mobile.Sdk.IotData.Mappers;
using Ixdalin.Mobile.Sdk.IotData.Models;
using Ixdalin.Mobile.Sdk.IotData.Requests;
using Ixdalin.Mobile.Sdk.IotData.Responses;
using System.Threading.Tasks;
using Ixdalin.Mobile.Sdk.Core.Models;
using System.Linq;
using System;
using Newtonsoft.Json.Serialization;
using Refit;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Ixdalin.Mobile.Sdk.IotData.Services
{
    internal class ResidenceService : BaseService, IResidenceService
    {
        private readonly IResidenceApi _myLioResidenceApi;

        public ResidenceService()
        {
            // The serializer here uses Newtonsoft's default settings, so neither a camel-case
            // resolver nor any null handling is configured.
            _myLioResidenceApi = RestServiceFactory
                .CreateService<IResidenceApi>(ApiConfigurationConstants.Mylio, new RefitSettings
                {
                    ContentSerializer = new NewtonsoftJsonContentSerializer()
                });
        }

        public async Task<List<Residence>> GetCurrentUserResidencesAsync()
        {
            var response = await ApiRequest(_myLioResidenceApi.GetCurrentUserResidencesAsync()).ConfigureAwait(false);

            // Each residence DTO is mapped one-to-one, and the list keeps the order of the
            // response.
            return response.Select(c => ResidenceMapper.ToModel(c)).ToList();
        }

        public async Task<Residence> GetResidenceAsync(Guid residenceId)
        {
            var response = await ApiRequest(_myLioResidenceApi.GetResidenceAsync(residenceId)).ConfigureAwait(false);

            return ResidenceMapper.ToModel(response);
        }

        public async Task<SuccessResponse> CreateResidenceAsync(string name)
        {
            var request = new CreateResidenceRequest { Name = name };

            return await ApiRequest(_myLioResidenceApi.CreateResidenceAsync(request)).ConfigureAwait(false);
        }

        public async Task<SuccessResponse> DeleteResidenceAsync(Guid residenceId)
        {
            return await ApiRequest(_myLioResidenceApi.DeleteResidenceAsync(residenceId)).ConfigureAwait(false);
        }

        public async Task<SuccessResponse> UpdateResidenceAsync(Guid residenceId, string name)
        {
            // The residence Id travels in the request body together with the new name.
            var request = new UpdateResidenceRequest { Id = residenceId, Name = name };

            return await ApiRequest(_myLioResidenceApi.UpdateResidenceAsync(request)).ConfigureAwait(false);
        }

        public async Task<CreateRoomSuccessResponse> CreateResidenceRoom(
            Guid residenceId,
            string roomName,
            RoomType roomType,
            IEnumerable<Guid> componentIds)
        {
            var request = new CreateResidenceRoomRequest
            {
                ResidenceId = residenceId,
                RoomName = roomName,
                RoomType = roomType.GetDescription(),
                ComponentIds = componentIds
            };

            return await ApiRequest(_myLioResidenceApi.CreateResidenceRoom(request)).ConfigureAwait(false);
        }

        public async Task<MoveDeviceToResidenceSuccessResponse> MoveDeviceToAnotherResidenceAsync(Guid deviceId, Guid residenceId)
        {
            var request = new ChangeDeviceResidenceRequest
            {
                DeviceId = deviceId,
                ResidenceId = residenceId
            };

            // The typed move response is returned as received, with no mapping.
            return await ApiRequest(_myLioResidenceApi.MoveDeviceToAnotherResidenceAsync(request)).ConfigureAwait(false);
        }

        public async Task<SuccessResponse> UpdateResidenceRoom(
            Guid residenceId,
            Guid roomId,
            string roomName,
            RoomType roomType,
            IEnumerable<Guid> componentIds)
        {
            var request = new UpdateResidenceRoomRequest
            {
                Id = roomId,
                ResidenceId = residenceId,
                RoomName = roomName,
                RoomType = roomType.GetDescription(),
                ComponentIds = componentIds
            };

            var createRoomSuccessResponse = await ApiRequest(_myLioResidenceApi.CreateResidenceRoom(request))
                .ConfigureAwait(false);

            // Only the Success flag is copied from the returned CreateRoomSuccessResponse. Any
            // other fields in that response are dropped.
            return new SuccessResponse
            {
                Success = createRoomSuccessResponse.Success
            };
        }

        public async Task<List<Room>> GetResidenceRoomsAsync(Guid residenceId)
        {
            var response = await ApiRequest(_myLioResidenceApi.GetResidenceRoomsAsync(residenceId)).ConfigureAwait(false);

            // The null-conditional operator makes a null response yield null rather than an empty
            // list, so callers must check for null.
            return response?.Select(r => RoomMapper.ToModel(r)).ToList();
        }

        public async Task<SuccessResponse> DeleteRoomAsync(Guid roomId)
        {
            // A room is deleted by its own Id alone; no residence Id is sent.
            return await ApiRequest(_myLioResidenceApi.DeleteRoomAsync(roomId)).ConfigureAwait(false);
        }
    }
}
