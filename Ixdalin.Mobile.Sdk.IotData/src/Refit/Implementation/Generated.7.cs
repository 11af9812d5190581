/*
 * Implements ICountryApi with three calls: a country list ordered by name, a country list ordered
 * by code, and a paged city search per country. Each call packs its parameters into an object
 * array, asks the Refit builder for the delegate matching name and parameter types, and runs it on
 * Client. The explicit interface members repeat the public bodies.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Ixdalin.Mobile.Sdk.Core.Api;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.IotData.Services;
using Refit;

namespace Refit.Implementation {
[global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
[global::System.Diagnostics.DebuggerNonUserCode]
[global::Ixdalin.Mobile.Sdk.IotDataRefitInternalGenerated.Preserve]
[global::System.Reflection.Obfuscation(Exclude=true)]
[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
partial class Generated  {
    [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::Ixdalin.Mobile.Sdk.IotDataRefitInternalGenerated.Preserve]
    [global::System.Reflection.Obfuscation(Exclude=true)]
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    class IxdalinMobileSdkIotDataServicesICountryApi : global::Ixdalin.Mobile.Sdk.IotData.Services.ICountryApi
    {
        /// <summary>
        /// Provides the three delegates; it is not checked for null.
        /// </summary>
        private readonly IRequestBuilder requestBuilder;
        public System.Net.Http.HttpClient Client { get; }

        public IxdalinMobileSdkIotDataServicesICountryApi(HttpClient client, IRequestBuilder requestBuilder)
        {
            Client = client;
            this.requestBuilder = requestBuilder;
        }

        
        /// <summary>
        /// With no parameters, both arrays are empty, and the two list calls differ only in the
        /// name string.
        /// </summary>
        public Task<System.Collections.Generic.List<Ixdalin.Mobile.Sdk.Core.Models.Country>> GetCountriesSortedByNameAsync()
        {
            var arguments = new object[] {  };
            var func = requestBuilder.BuildRestResultFuncForMethod("GetCountriesSortedByNameAsync", new Type[] {  });
            return (Task<System.Collections.Generic.List<Ixdalin.Mobile.Sdk.Core.Models.Country>>)func(Client, arguments);
        }

        
        /// <summary>
        /// Same empty signature as the name-ordered list. No sorting is done here; the name selects
        /// which request is made.
        /// </summary>
        public Task<System.Collections.Generic.List<Ixdalin.Mobile.Sdk.Core.Models.Country>> GetCountriesSortedByCodeAsync()
        {
            var arguments = new object[] {  };
            var func = requestBuilder.BuildRestResultFuncForMethod("GetCountriesSortedByCodeAsync", new Type[] {  });
            return (Task<System.Collections.Generic.List<Ixdalin.Mobile.Sdk.Core.Models.Country>>)func(Client, arguments);
        }

        
        /// <summary>
        /// The CancellationToken is the last argument. Refit recognizes a CancellationToken
        /// parameter and uses it to cancel the send instead of serializing it, but it must still
        /// appear at its position in both arrays.
        /// </summary>
        public Task<Ixdalin.Mobile.Sdk.Core.Models.CityPagedList> SearchCitiesForCountryAsync(string countryIdentifier, Ixdalin.Mobile.Sdk.Core.Api.PagedRequest request, System.Threading.CancellationToken cancellationToken)
        {
            var arg_countryIdentifier_0 = countryIdentifier;
            var arg_request_1 = request;
            var arg_cancellationToken_2 = cancellationToken;
            // For example, ("NL", request, token) becomes {"NL", request, token}, with the token
            // boxed as a struct.
            var arguments = new object[] { arg_countryIdentifier_0, arg_request_1, arg_cancellationToken_2 };
            var func = requestBuilder.BuildRestResultFuncForMethod("SearchCitiesForCountryAsync", new Type[] { typeof(string), typeof(Ixdalin.Mobile.Sdk.Core.Api.PagedRequest), typeof(System.Threading.CancellationToken)  });
            // Returns a CityPagedList, and the PagedRequest goes by reference without validation.
            // Cancelling the token ends the returned task with a cancellation exception rather
            // than a partial page.
            return (Task<Ixdalin.Mobile.Sdk.Core.Models.CityPagedList>)func(Client, arguments);
        }
        
        
        /// <summary>
        /// Explicit list-by-name member for callers holding ICountryApi.
        /// </summary>
        Task<System.Collections.Generic.List<Ixdalin.Mobile.Sdk.Core.Models.Country>> global::Ixdalin.Mobile.Sdk.IotData.Services.ICountryApi.GetCountriesSortedByNameAsync()
        {
            var arguments = new object[] {  };
            var func = requestBuilder.BuildRestResultFuncForMethod("GetCountriesSortedByNameAsync", new Type[] {  });
            return (Task<System.Collections.Generic.List<Ixdalin.Mobile.Sdk.Core.Models.Country>>)func(Client, arguments);
        }
        
        
        /// <summary>
        /// Explicit list-by-code member; its lookup string is the only difference from the one
        /// above.
        /// </summary>
        Task<System.Collections.Generic.List<Ixdalin.Mobile.Sdk.Core.Models.Country>> global::Ixdalin.Mobile.Sdk.IotData.Services.ICountryApi.GetCountriesSortedByCodeAsync()
        {
            var arguments = new object[] {  };
            var func = requestBuilder.BuildRestResultFuncForMethod("GetCountriesSortedByCodeAsync", new Type[] {  });
            return (Task<System.Collections.Generic.List<Ixdalin.Mobile.Sdk.Core.Models.Country>>)func(Client, arguments);
        }
        
        
        /// <summary>
        /// Explicit city search. The token stays in the same position, so cancellation works
        /// through the interface too.
        /// </summary>
        Task<Ixdalin.Mobile.Sdk.Core.Models.CityPagedList> global::Ixdalin.Mobile.Sdk.IotData.Services.ICountryApi.SearchCitiesForCountryAsync(string countryIdentifier, Ixdalin.Mobile.Sdk.Core.Api.PagedRequest request, System.Threading.CancellationToken cancellationToken)
        {
            var arg_countryIdentifier_0 = countryIdentifier;
            var arg_request_1 = request;
            var arg_cancellationToken_2 = cancellationToken;
            var arguments = new object[] { arg_countryIdentifier_0, arg_request_1, arg_cancellationToken_2 };
            var func = requestBuilder.BuildRestResultFuncForMethod("SearchCitiesForCountryAsync", new Type[] { typeof(string), typeof(Ixdalin.Mobile.Sdk.Core.Api.PagedRequest), typeof(System.Threading.CancellationToken)  });
            return (Task<Ixdalin.Mobile.Sdk.Core.Models.CityPagedList>)func(Client, arguments);
        }
    }
}
}
