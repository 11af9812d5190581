/*
 * Sends knock and identification requests to one device through two REST clients built from the
 * same address and API key. The polling knock repeats single knocks until the device reports
 * itself authenticated, or until the caller's token or an internal timer ends the wait. When the
 * wait ends that way, it sends the identification stop request. Every method turns a Refit
 * ApiException into an SdkException<string> holding the request, method, status code and reason
 * phrase.
 */
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Ixdalin.Mobile.Sdk.Core.Exceptions;
using Ixdalin.Mobile.Sdk.VentilationControl.Client;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Requests;
using Refit;

namespace Ixdalin.Mobile.Sdk.VentilationControl.Services.Internal
{
    public class DiscoveryService : IDiscoveryService
    {
        private readonly IKnockApi _knockApi;
        private readonly IGlobalsApi _globalsApi;

        public DiscoveryService(IHttpClientFactory httpClientFactory, SecuredLocalConnectionInfo securedLocalConnectionInfo)
        {
            _knockApi = EspRestServiceFactory.CreateClient<IKnockApi>(httpClientFactory, new ESPApiConfiguration
            {
                IpAddress = securedLocalConnectionInfo.IpAddress,
                ApiKey = securedLocalConnectionInfo.ApiKey
            });

            _globalsApi = EspRestServiceFactory.CreateClient<IGlobalsApi>(httpClientFactory, new ESPApiConfiguration
            {
                IpAddress = securedLocalConnectionInfo.IpAddress,
                ApiKey = securedLocalConnectionInfo.ApiKey
            });
        }

        public async Task<KnockActionResponse> KnockAsync()
        {
            try
            {
                return await _knockApi.KnockAsync();
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }

        public async Task<KnockActionResponse> KnockUntilSuccessOrTimeOutAsync(CancellationToken cancellationToken, int seconds = 300)
        {
            // The timer counts milliseconds, so the default 300 seconds gives 300,000 ms; seconds
            // can be at most 2,147,483 for the product to fit an int.
            var internalToken = new CancellationTokenSource(seconds * 1000).Token;
            var combinedSource = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken, internalToken);
            try
            {
                var success = false;
                var response = new KnockActionResponse();
                // Cancellation is checked only between requests, because neither the knock nor the
                // 900 ms pause gets the token. If the token is already cancelled on entry, no
                // knock is sent, the stop request is still sent, and the freshly constructed
                // response is returned.
                while (!success && !combinedSource.IsCancellationRequested)
                {
                    response = await _knockApi.KnockAsync();
                    success = response.Authenticated;
                    if (!success && !combinedSource.IsCancellationRequested)
                    {
                        await Task.Delay(900);
                    }
                }

                // This tests cancellation, not failure: a knock that succeeds just as the timer
                // fires still sends the stop request. A timeout returns the last knock rather than
                // throwing, so callers must check Authenticated.
                if (combinedSource.IsCancellationRequested)
                {
                    await StopIdentificationAsync().ConfigureAwait(false);
                }
                return response;
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }

        public async Task StartIdentificationAsync()
        {
            try
            {
                // Start and stop use one endpoint and differ only in the Start flag, which is true
                // here and false in StopIdentificationAsync.
                var request = new IdentificationRequest
                {
                    Start = true
                };
                await _globalsApi.StartStopIdentification(request);
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }

        public async Task StopIdentificationAsync()
        {
            try
            {
                var request = new IdentificationRequest
                {
                    Start = false
                };
                await _globalsApi.StartStopIdentification(request);
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }
    }
}
