/*
 * Mirrors the four cloud control API calls with Guid-typed ids: each id is paired with its
 * IdentifierType in a tuple, and upserts take a List and return no payload.
 */
using Ixdalin.Mobile.Sdk.IotData.Models.AutomatedCloudControl;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Ixdalin.Mobile.Sdk.IotData.Models;

namespace Ixdalin.Mobile.Sdk.IotData.Services
{
    public interface IAutomatedCloudControlService
    {
        Task<Dictionary<Guid, bool>> IsConfigurable(List<(Guid ScreenId, IdentifierType screenIdentifierType)> ids);

        Task<Configuration[]> GetConfigurations(List<(Guid ScreenId, IdentifierType screenIdentifierType)> ids);

        Task UpsertConfigurations(List<Configuration> configs);

        Task<AccDefaultValues> GetDefaultValues();
    }
}
