/*
 * Paging metadata mapped from camelCase JSON fields: current page, page size, page count and total
 * record count.
 */
using Newtonsoft.Json;

namespace Ixdalin.Mobile.Sdk.Core.Api
{
    public class PagedResponse
    {
        [JsonProperty("page")]
        public int Page { get; set; }
        
        [JsonProperty("pageSize")]
        public int PageSize { get; set; }
        
        [JsonProperty("pageCount")]
        public int PageCount { get; set; }
        
        [JsonProperty("totalRecordCount")]
        public int TotalRecordCount { get; set; }
    }
}
