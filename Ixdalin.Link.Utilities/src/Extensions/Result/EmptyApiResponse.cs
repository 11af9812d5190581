using System.Collections.Generic;

namespace Ixdalin.Link.Utilities.Extensions.Result
{
    /// <summary>
    /// Reply body that carries only error messages.
    /// </summary>
    public class EmptyApiResponse
    {
        public IEnumerable<string> Errors { get; set; }
    }
}
