/*
 * Refit-generated implementation of IMockyApi, nested in a static holder class.
 * RestService.For<IMockyApi> in MockHttpRequest returns an instance built with its HttpClient and
 * a request builder. Each call packs its arguments into an object array, asks the request builder
 * for a function matched by method name and parameter types, and runs that function with the
 * stored client.
 */
#pragma warning disable

#nullable disable
#pragma warning disable
#nullable disable
#pragma warning restore

#pragma warning restore

namespace Refit.Implementation
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Net.Http;
    using System.Threading.Tasks;
    using System.Reflection;
    using global::Ixdalin.Mobile.CoreRefitInternalGenerated;

    [ExcludeFromCodeCoverage]
    [DebuggerNonUserCode]
    [PreserveAttribute]
    [Obfuscation(Exclude=true)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    #pragma warning disable
    internal static class Generated {
    #pragma warning restore
        [ExcludeFromCodeCoverage]
        [DebuggerNonUserCode]
        [PreserveAttribute]
        [Obfuscation(Exclude=true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        private class IxdalinMobileCoreMockingIMockyApi : global::Ixdalin.Mobile.Core.Mocking.IMockyApi
        {
            private readonly IRequestBuilder requestBuilder;
            public HttpClient Client { get; }

        public IxdalinMobileCoreMockingIMockyApi(HttpClient client, IRequestBuilder requestBuilder)
        {
            Client = client;
            this.requestBuilder = requestBuilder;
        }

        /// <inheritdoc />
        public Task Get(int delay)
        {
            var arguments = new object[] { delay };
            // The name "Get" together with typeof(int) selects which interface method's Refit
            // attributes describe the request; the function's result is cast to Task because that
            // method returns one.
            var func = requestBuilder.BuildRestResultFuncForMethod("Get", new Type[] { typeof(int) });
            return (Task)func(Client, arguments);
        }

        /// <summary>
        /// Explicit implementation with the same body, so calls made through an IMockyApi reference
        /// build the same request.
        /// </summary>
        Task global::Ixdalin.Mobile.Core.Mocking.IMockyApi.Get(int delay)
        {
            var arguments = new object[] { delay };
            var func = requestBuilder.BuildRestResultFuncForMethod("Get", new Type[] { typeof(int) });
            return (Task)func(Client, arguments);
        }
    }
}
}
