namespace Ixdalin.Mobile.Sdk.VentilationControl.Client
{
    using System;
    using System.Net.Http;

    /// <summary>
    /// The HttpClient source of the app's container. All clients share one pooled handler, so the
    /// many short-lived clients the services create reuse connections to a unit; pooled
    /// connections are renewed every few minutes, as the phone moves between the unit's access
    /// point and the home network.
    /// </summary>
    public class IxdalinHttpClientFactory : IHttpClientFactory
    {
        private readonly HttpMessageHandler _handler = new SocketsHttpHandler
        {
            PooledConnectionLifetime = TimeSpan.FromMinutes(2)
        };

        public HttpClient CreateClient(string name)
        {
            return new HttpClient(_handler, disposeHandler: false);
        }
    }
}
