/*
 * One page of cities from a paged query: the JSON "data" array holds the cities and "paging" the
 * paging details.
 */
using Newtonsoft.Json;
using Ixdalin.Mobile.Sdk.Core.Api;

namespace Ixdalin.Mobile.Sdk.Core.Models
{
    public class CityPagedList
    {
        [JsonProperty("data")]
        public City[] Data { get; set; }

        [JsonProperty("paging")]
        public PagedResponse Paging { get; set; }
    }
}
