/*
 * Base for services that run Refit API calls and turn Refit's ApiException into SdkException.
 */
using System.Net.Http;
using System.Threading.Tasks;
using Refit;
using Ixdalin.Mobile.Sdk.Core.Api;
using Ixdalin.Mobile.Sdk.Core.Exceptions;

namespace Ixdalin.Mobile.Sdk.Core.Services
{
    public class ServiceBase
    {
        protected async Task<T> ApiRequest<T>(System.Func<Task<T>> functionToRun)
        {
            try
            {
                // Exceptions other than ApiException pass through unchanged.
                return await functionToRun.Invoke();
            }
            catch (ApiException exception)
            {
                // A 400 response body is read as ValidationErrorResponse and attached to the
                // exception; every other status carries null content.
                if (exception.StatusCode == System.Net.HttpStatusCode.BadRequest)
                {
                    var validationResult = await exception.GetContentAsAsync<ValidationErrorResponse>();
                    throw new SdkException<ValidationErrorResponse>(exception.RequestMessage, exception.HttpMethod, exception.StatusCode, validationResult);
                }

                throw new SdkException<string>(exception.RequestMessage, exception.HttpMethod, exception.StatusCode, null);
            }
        }
    }
}
