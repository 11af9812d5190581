/*
 * Wraps a Refit client for the automated cloud control API, configured in the constructor with its
 * own Json.NET settings. The methods query, fetch or upsert screen configurations and fetch
 * default values. Lists of screen ids are split into the parallel query parameters that the client
 * takes.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;
using Refit;
using Ixdalin.Mobile.Sdk.Core.Api;
using Ixdalin.Mobile.Sdk.IotData.Models.AutomatedCloudControl;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace Ixdalin.Mobile.Sdk.IotData.Services
{
	internal class AutomatedCloudControlService : BaseService, IAutomatedCloudControlService
    {
		private readonly IAutomatedCloudControlApi _api;

		public AutomatedCloudControlService()
		{
			// Property names are sent in camelCase and null properties are omitted, while default
			// values such as 0 or false are still written. Enums travel as their names, and
			// Position values go through PositionConverter.
			var refitSettings = new RefitSettings(new NewtonsoftJsonContentSerializer(new JsonSerializerSettings
			{
				ContractResolver = new CamelCasePropertyNamesContractResolver(),
				NullValueHandling = NullValueHandling.Ignore,
				DefaultValueHandling = DefaultValueHandling.Include,
				Converters = { new StringEnumConverter(), new PositionConverter() }
			}));

			_api = RestServiceFactory.CreateService<IAutomatedCloudControlApi>(ApiConfigurationConstants.AutomatedCloudControl, refitSettings);
		}

		public async Task<Dictionary<Guid, bool>> IsConfigurable(List<(Guid ScreenId, IdentifierType screenIdentifierType)> ids)
		{
            // The ids and their identifier types become two parallel sequences built from the same
            // list. The i-th id and the i-th type therefore describe the same screen, and both
            // sequences have the same length.
            return await ApiRequest(_api.IsConfigurable(ids.Select(id => id.ScreenId.ToString()), ids.Select(id => id.screenIdentifierType))).ConfigureAwait(false);
        }

        public async Task<Configuration[]> GetConfigurations(List<(Guid ScreenId, IdentifierType screenIdentifierType)> ids)
        {
            return await ApiRequest(_api.GetConfiguration(ids.Select(id => id.ScreenId.ToString()), ids.Select(id => id.screenIdentifierType))).ConfigureAwait(false);
        }

		public async Task UpsertConfigurations(List<Configuration> configs)
        {
			// The response is awaited, so failures surface through the helper, but its content is
			// discarded.
			await ApiRequestHttpResponseMessage(_api.UpsertConfigurations(configs.ToArray())).ConfigureAwait(false);
		}

        public async Task<AccDefaultValues> GetDefaultValues()
        {
            return await ApiRequest(_api.GetDefaultValues()).ConfigureAwait(false);
        }
    }
}
