/*
 * JSON body for paged queries. An outer object has one pagedRequest property, which wraps the page
 * number, page size, sort field and direction, and a filter string, all written by Newtonsoft.Json
 * under the given names.
 */
using Newtonsoft.Json;

namespace Ixdalin.Mobile.Sdk.Core.Api
{
    public class PagedRequest
    {
        [JsonProperty("pagedRequest")]
        public PagedRequestBody PagedRequestBody { get; set; }
    }

    public class PagedRequestBody
    {
        [JsonProperty("page")]
        public int Page { get; set; }

        [JsonProperty("pageSize")]
        public int PageSize { get; set; }

        [JsonProperty("sort")]
        public PagedRequestSort Sort { get; set; }

        [JsonProperty("filter")]
        public string Filter { get; set; }
    }

    public class PagedRequestSort
    {
        [JsonProperty("field")]
        public string Field { get; set; }

        [JsonProperty("dir")]
        public string Dir { get; set; }
    }
}
