/*
 * Refit contract for cloud control settings: it checks and reads configuration by id and type,
 * writes configurations with PUT and fetches default values.
 */
using Ixdalin.Mobile.Sdk.IotData.Models.AutomatedCloudControl;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Ixdalin.Mobile.Sdk.IotData.Services
{
    using System.Net.Http;
    using Refit;

    [Headers("Accept: application/json")]
    internal interface IAutomatedCloudControlApi
    {
        /// <summary>
        /// Multi format repeats each key, e.g. two ids become id=a&amp;id=b; the result is keyed by
        /// Guid even though ids are sent as strings.
        /// </summary>
        [Get("/api/mylio/configurable")]
        Task<Dictionary<System.Guid, bool>> IsConfigurable(
            [AliasAs("id"), Query(CollectionFormat.Multi)] IEnumerable<string> ids,
            [AliasAs("type"), Query(CollectionFormat.Multi)] IEnumerable<IdentifierType> types);

        [Get("/api/mylio/configuration")]
        Task<Configuration[]> GetConfiguration(
            [AliasAs("id"), Query(CollectionFormat.Multi)] IEnumerable<string> ids,
            [AliasAs("type"), Query(CollectionFormat.Multi)] IEnumerable<IdentifierType> types);

        [Put("/api/mylio/configuration")]
        Task<HttpResponseMessage> UpsertConfigurations([Body] Configuration[] configs);

        [Get("/api/mylio/defaults")]
        Task<AccDefaultValues> GetDefaultValues();
    }
}
