/*
 * Fetches component statuses from the device communicator REST API and turns the returned DTOs
 * into SDK models. The constructor builds the Refit client once with a Newtonsoft serializer whose
 * settings go through ConfigurePolymorphism. Both query methods pass the Refit task through the
 * base ApiRequest helper. They then switch on each DTO's runtime type to pick the matching
 * ComponentStatusMapper.ToModel overload, yielding null for anything else.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Ixdalin.DeviceCommunicator.Dto;
using Ixdalin.Mobile.Sdk.Core.Api;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.IotData.Mappers;
using HeaterStatus = Ixdalin.DeviceCommunicator.Dto.HeaterStatus;
using LightStatus = Ixdalin.DeviceCommunicator.Dto.LightStatus;
using RoofStatus = Ixdalin.DeviceCommunicator.Dto.RoofStatus;
using ScreenStatus = Ixdalin.DeviceCommunicator.Dto.ScreenStatus;

namespace Ixdalin.Mobile.Sdk.IotData.Services;

internal class ComponentStatusService : BaseService, IComponentStatusService
{
    private readonly IComponentStatusApi _componentStatusApi;

    public ComponentStatusService()
    {
        var settings = new Newtonsoft.Json.JsonSerializerSettings
        {
            ContractResolver = new Newtonsoft.Json.Serialization.DefaultContractResolver()
        };

        settings.ConfigurePolymorphism();

        // The client is created against the DeviceCommunicator configuration. The serializer is
        // given the polymorphism-configured settings, because the type switches below only match
        // when deserialization yields ScreenStatus, RoofStatus, LightStatus or HeaterStatus
        // instances.
        _componentStatusApi = RestServiceFactory.CreateService<IComponentStatusApi>(ApiConfigurationConstants.DeviceCommunicator, new Refit.RefitSettings
        {
            ContentSerializer = new Refit.NewtonsoftJsonContentSerializer(settings)
        });
    }

    /// <summary>
    /// Retrieves the status of a specific component.
    /// </summary>
    /// <param name="componentId">The identifier of the component whose status is to be retrieved.</param>
    /// <returns>An component status object, if found; otherwise, null.</returns>
    public async Task<IComponentStatus?> GetComponentStatusAsync(Guid componentId)
    {
        // A null result from ApiRequest matches no type pattern, so it falls to default and
        // returns null. A DTO of some other ComponentStatus subtype also returns null.
        var componentStatusDto = await ApiRequest<ComponentStatus>(_componentStatusApi.GetComponentStatusAsync(componentId)).ConfigureAwait(false);

        // Screen, roof, light and heater statuses are mapped here, as in the batch method.
        switch (componentStatusDto)
        {
            case ScreenStatus screenStatusDto:
                return ComponentStatusMapper.ToModel(screenStatusDto);
            case RoofStatus roofStatusDto:
                return ComponentStatusMapper.ToModel(roofStatusDto);
            case LightStatus lightStatusDto:
                return ComponentStatusMapper.ToModel(lightStatusDto);
            case HeaterStatus heaterStatusDto:
                return ComponentStatusMapper.ToModel(heaterStatusDto);
            default:
                return null;
        }
    }

    /// <summary>
    /// Retrieves the status of multiple components
    /// </summary>
    /// <param name="componentsId">List of component ids for which we want their status</param>
    /// <returns>the list of the components status, if found; otherwise, null.</returns>
    public async Task<List<IComponentStatus?>?> GetComponentsStatusAsync(List<Guid> componentsId)
    {
        var componentsStatusDto = await ApiRequest<ComponentStatus[]>(_componentStatusApi.GetComponentsStatusAsync(componentsId)).ConfigureAwait(false);

        // A null response yields a null list, while an empty array yields an empty list, so
        // callers can tell the two apart.
        if (componentsStatusDto == null)
        {
            return null;
        }

        var componentsStatus = new List<IComponentStatus?>();
        // Exactly one entry is added per DTO, so the result has the same length and order as the
        // response array.
        foreach (var componentStatusDto in componentsStatusDto)
        {
            switch (componentStatusDto)
            {
                case ScreenStatus screenStatusDto:
                    componentsStatus.Add(ComponentStatusMapper.ToModel(screenStatusDto));
                    break;
                case RoofStatus roofStatusDto:
                    componentsStatus.Add(ComponentStatusMapper.ToModel(roofStatusDto));
                    break;
                case LightStatus lightStatusDto:
                    componentsStatus.Add(ComponentStatusMapper.ToModel(lightStatusDto));
                    break;
                case HeaterStatus heaterStatusDto:
                    componentsStatus.Add(ComponentStatusMapper.ToModel(heaterStatusDto));
                    break;
                // Unmatched or null DTOs still add a null entry to keep positions aligned. For
                // example, a response of [screen, unknown, heater] becomes [model, null, model].
                default:
                    componentsStatus.Add(null);
                    break;
            }
        }

        return componentsStatus;
    }
}
