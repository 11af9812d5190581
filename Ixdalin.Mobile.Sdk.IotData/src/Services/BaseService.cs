/*
 * Wraps awaited Refit calls so HTTP failures surface as SdkException. A 400 Bad Request has its
 * body read as a ValidationErrorResponse, and any other ApiException status becomes an
 * SdkException<string> with no payload. Services derive from this class and pass the call's task
 * to ApiRequest, or to ApiRequestHttpResponseMessage when they want the raw response body.
 */
using Refit;
using Ixdalin.Mobile.Sdk.Core.Api;
using Ixdalin.Mobile.Sdk.Core.Exceptions;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.Core.Services;
using Ixdalin.Mobile.Sdk.IotData.Helpers;
using Ixdalin.Mobile.Sdk.IotData.Models;
using Ixdalin.Mobile.Sdk.IotData.Utils;
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace Ixdalin.Mobile.Sdk.IotData.Services
{
    public class BaseService
    {
        /// <summary>
        /// Exceptions other than ApiException pass through unchanged.
        /// </summary>
        protected async Task<T> ApiRequest<T>(Task<T> taskToRun)
        {
            try
            {
                return await taskToRun.ConfigureAwait(false);
            }
            catch (ApiException exception)
            {
                if (exception.StatusCode == HttpStatusCode.BadRequest)
                {
                    var errorResponse = await exception.GetContentAsAsync<ValidationErrorResponse>().ConfigureAwait(false);
                    throw new SdkException<ValidationErrorResponse>(exception.RequestMessage, exception.HttpMethod, exception.StatusCode, errorResponse);
                }

                throw new SdkException<string>(exception.RequestMessage, exception.HttpMethod, exception.StatusCode, null);
            }
        }

        protected async Task<string> ApiRequestHttpResponseMessage(Task<HttpResponseMessage> taskToRun)
        {
            var content = default(string);
            // Starting with an empty response lets the HttpRequestException handler read
            // StatusCode, which defaults to 200 OK, even when the request failed before any
            // response arrived.
            var response = new HttpResponseMessage();

            try
            {
                response = await taskToRun.ConfigureAwait(false);
                // The body is read before EnsureSuccessStatusCode, so the error body is still
                // available to the helper when the status check throws.
                content = await response.Content.ReadAsStringAsync();
                response.EnsureSuccessStatusCode();
            }
            catch (HttpRequestException e) 
            {
                DataExceptionHelper.ThrowUserMessageExceptionFromContent(e, content, response.StatusCode);
            }
            catch (ApiException exception)
            {
                if (exception.StatusCode == HttpStatusCode.BadRequest)
                {
                    var errorResponse = await exception.GetContentAsAsync<ValidationErrorResponse>().ConfigureAwait(false);
                    throw new SdkException<ValidationErrorResponse>(exception.RequestMessage, exception.HttpMethod, exception.StatusCode, errorResponse);
                }

                throw new SdkException<string>(exception.RequestMessage, exception.HttpMethod, exception.StatusCode, null);
            }

            return content;
        }
    }
}
