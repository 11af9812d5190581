using System.Net.Http;

namespace Ixdalin.Link.Utilities.Extensions.HttpClient
{
    /// <summary>
    /// Default Http Client Accessor
    /// </summary>
    public class DefaultHttpClientAccessor : IHttpClientAccessor
    {
        /// <inheritdoc />
        public System.Net.Http.HttpClient Client { get; }

        /// <summary>
        /// Default Http Client Accessor Constructor
        /// </summary>
        public DefaultHttpClientAccessor()
        {
            // Each accessor makes its own HttpClient and never disposes it.
            Client = new System.Net.Http.HttpClient();
        }
    }
}
