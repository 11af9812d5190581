/*
 * Exposes the device's error endpoints through one REST client built from the connection's address
 * and API key. Each method forwards a single call and turns a Refit ApiException into an
 * SdkException<string> that carries the request, HTTP method, status code and reason phrase.
 */
using Refit;
using Ixdalin.Mobile.Sdk.Core.Exceptions;
using Ixdalin.Mobile.Sdk.VentilationControl.Client;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Responses;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace Ixdalin.Mobile.Sdk.VentilationControl.Services.Internal
{
    internal class ErrorsService : IErrorsService
    {
        private readonly IErrorsApi _errorsApi;

        public ErrorsService(IHttpClientFactory httpClientFactory, SecuredLocalConnectionInfo securedLocalConnectionInfo)
        {
            // The client is created once here and reused by every method for the life of the
            // service.
            _errorsApi = EspRestServiceFactory.CreateClient<IErrorsApi>(httpClientFactory, new ESPApiConfiguration
            {
                IpAddress = securedLocalConnectionInfo.IpAddress,
                ApiKey = securedLocalConnectionInfo.ApiKey
            });
        }

       

        /// <summary>
        /// Returns the device's GlobalResult unchanged; the service caches no error list, so each
        /// later list call asks the device again.
        /// </summary>
        public async Task<GlobalResult> ClearErrorListAsync()
        {
            try
            {
                return await _errorsApi.ClearErrorListAsync();
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }

        public async Task<List<ErrorResponse>> GetCriticalErrorListAsync()
        {
            try
            {
                return await _errorsApi.GetErrorListAsync();
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }

        public async Task<List<ErrorResponse>> GetWarningListAsync()
        {
            try
            {
                return await _errorsApi.GetErrorListAsync();
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }

        /// <summary>
        /// The list comes straight from the client, with no filtering, sorting or copying in this
        /// method.
        /// </summary>
        public async Task<List<ErrorResponse>> GetErrorListAsync()
        {
            try
            {
                return await _errorsApi.GetErrorListAsync();
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }
    }
}
