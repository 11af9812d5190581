/*
 * Wraps a Refit-generated component API client so callers work with domain models instead of DTOs.
 * Each method maps its input to DTOs or strings where needed, sends the call through the inherited
 * ApiRequest helper, and maps any result back to models. One client is built in the constructor
 * and shared by every call. Metadata keys travel as the descriptions of their enum values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Refit;
using Ixdalin.Mobile.Sdk.Core.Api;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.IotData.Mappers;
using Ixdalin.Mobile.Sdk.IotData.Requests.Components;

namespace Ixdalin.Mobile.Sdk.IotData.Services
{
    internal class ComponentService : BaseService, IComponentService
    {
        private readonly IComponentApi _componentApi;

        public ComponentService()
        {
            // Request and response bodies for this client are serialized with Json.NET through the
            // Newtonsoft content serializer.
            _componentApi = RestServiceFactory.CreateService<IComponentApi>(ApiConfigurationConstants.Mylio, new RefitSettings
            {
                ContentSerializer = new NewtonsoftJsonContentSerializer()
            });
        }

        public async Task<Component> GetComponentAsync(Guid componentId)
        {
            var result = await ApiRequest(_componentApi.GetComponentAsync(componentId))
                .ConfigureAwait(false);
            // A null result from ApiRequest yields null here rather than a mapped model.
            return result?.ToModel();
        }

        public async Task<SuccessResponse> UpdateComponentAsync(Component component)
        {
            // The id goes to the API as its own argument, while the whole component is mapped into
            // the body.
            var componentDto = component.ToComponentDto();
            return await ApiRequest(_componentApi.UpdateComponentAsync(component.Id, componentDto)).ConfigureAwait(false);
        }

        public async Task<SuccessResponse> DeleteComponentAsync(Guid componentId)
        {
            return await ApiRequest(_componentApi.DeleteComponentAsync(componentId)).ConfigureAwait(false);
        }

        public async Task<SuccessResponse> DeleteMetadataAsync(Guid id, ComponentMetadataKeyEnum key)
        {
            // The key is sent as its description string.
            return await ApiRequest(_componentApi.DeleteMetadataAsync(id, key.GetDescription())).ConfigureAwait(false);
        }

        public async Task<List<ComponentMetadata>> GetMetadataAsync(Guid id, IEnumerable<ComponentMetadataKeyEnum> key = null)
            {
                // With no keys given, an empty list is sent. For example, two enum keys become
                // their two description strings, in the same order.
                var requestKey = new List<string>();
                if (key != null)
                {
                    requestKey = key.Select(e => e.GetDescription()).ToList();
                }
                var metadataList= await ApiRequest(_componentApi.GetMetadataAsync(id, requestKey)).ConfigureAwait(false);
                // Each returned metadata DTO is mapped to a model, keeping the order the API
                // returned.
                return metadataList.Select(data => data.ToModel()).ToList();
            }

        public async Task<SuccessResponse> PutMetadataAsync(Guid id, List<ComponentMetadata> metadata)
        {
            var dtoMetadata = metadata.Select(data => data.ToDto()).ToList();
            return await ApiRequest(_componentApi.PutMetadataAsync(id, dtoMetadata)).ConfigureAwait(false);
        }

        public async Task<SuccessResponse> PutMetadataFromQRCodeAsync(Guid id, string code)
        {
            // The scanned code string is passed unchanged inside a request body object.
            return await ApiRequest(_componentApi.PutMetadataFromQRCodeAsync(id,new QRCodeMetadataRequest(){Code = code})).ConfigureAwait(false);
        }
    }
}
