/*
 * Wraps a REST client for device-wide operations: reading and setting the clock, rebooting,
 * factory reset and starting a software update. Unlike the other services, it is built from a raw
 * IP string and an optional API key rather than a connection-info object. Each method awaits one
 * client call and converts only a Refit ApiException into an SdkException<string> with the
 * request, method, status and reason.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Ixdalin.Mobile.Sdk.Core.Exceptions;
using Ixdalin.Mobile.Sdk.VentilationControl.Client;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Requests;
using Ixdalin.Mobile.Sdk.VentilationControl.Responses;
using Refit;

namespace Ixdalin.Mobile.Sdk.VentilationControl.Services.Internal
{
    internal class GlobalService : IGlobalService
    {
        private readonly IGlobalsApi _globalsApi;

        /// <summary>
        /// Global Service Constructor
        /// </summary>
        /// <param name="httpClientFactory"></param>
        /// <param name="ip"></param>
        public GlobalService(IHttpClientFactory httpClientFactory, string ip, string apikey = "")
        {
            // The address and key are passed on as given, with no checks; a caller that omits the
            // key gets the parameter's default.
            _globalsApi = EspRestServiceFactory.CreateClient<IGlobalsApi>(httpClientFactory, new ESPApiConfiguration
            {
                IpAddress = ip,
                ApiKey = apikey
            });
        }

       

        /// <summary>
        /// Get Global Date time from the device
        /// </summary>
        /// <returns></returns>
        public async Task<GlobalDateTimeResponse> GetGlobalDateTimeAsync()
        {
            try
            {
                return await _globalsApi.GetGlobalDateTimeAsync();
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }

        /// <summary>
        /// Set Global Date time on the device
        /// </summary>
        /// <param name="globalDateTime"></param>
        /// <returns></returns>
        public async Task<GlobalResult> SetGlobalDateTimeAsync(GlobalDateTimeRequest globalDateTime)
        {
            try
            {
                // The request object goes to the client unchanged, and no check of its fields is
                // made here.
                return await _globalsApi.SetGlobalDateTimeAsync(globalDateTime);
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }

        /// <summary>
        /// Reset the device
        /// </summary>
        /// <returns></returns>
        public async Task<GlobalResult> DeviceResetAsync()
        {
            try
            {
                // If the reboot drops the connection before a reply, the exception the client
                // throws is converted only when it is an ApiException; any other type passes out
                // as is.
                return await _globalsApi.DeviceResetAsync();
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }

        /// <summary>
        /// Factory Reset the device
        /// </summary>
        /// <returns></returns>
        public async Task<GlobalResult> FactoryResetAsync()
        {
            try
            {
                return await _globalsApi.FactoryResetAsync();
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }

        /// <summary>
        /// Start device ota
        /// </summary>
        /// <returns></returns>
        public async Task UpdateSoftwareAsync()
        {
            try
            {
                // Nothing is returned, so finishing without an exception is the only sign the
                // request went through.
                await _globalsApi.UpdateSoftwareAsync();
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }
    }
}
