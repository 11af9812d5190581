/*
 * Base for typed REST clients. A subclass supplies a GenericRestServiceClient through
 * GetRestClientAsync, and the protected helpers use it to send GET, POST, PUT, PATCH and DELETE
 * requests, serializing bodies with the injected IGenericJsonSerializer. Typed helpers pass the
 * response to DeserializeResponseAsync. Helpers that return a string give the status name on
 * success and throw ApiException on failure. CreateApiException copies the error body into the
 * exception's Data.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Ixdalin.Link.Utilities.Extensions.JsonAndRegex;
using Ixdalin.Link.Utilities.Extensions.Result;

namespace Ixdalin.Link.Utilities.Extensions.HttpClient;

public abstract class RestServiceClientBase
{
    protected readonly IGenericJsonSerializer GenericJsonSerializer;

    /// <summary>
    /// Each helper disposes the client it gets here once its request ends, so the implementation
    /// must return a client that may be disposed.
    /// </summary>
    protected abstract Task<GenericRestServiceClient> GetRestClientAsync();

    protected RestServiceClientBase(IGenericJsonSerializer genericJsonSerializer)
    {
        GenericJsonSerializer = genericJsonSerializer;
    }
    
    protected async Task<TResponse> ExecuteGetAsync<TResponse>(System.Uri apiUri, bool returnDefaultObjectForInternalServerError = false)
    {
        using var client = await GetRestClientAsync();
        var request = new HttpRequestMessage(HttpMethod.Get, apiUri);
        using var response = await client.SendAsync(request);
        
        return await this.DeserializeResponseAsync<TResponse>(response, returnDefaultObjectForInternalServerError);
    }

    protected async Task<TResponse> ExecutePostAsJsonAsync<TRequest, TResponse>(System.Uri apiUri, TRequest dto, bool returnDefaultObjectForInternalServerError = false)
    {
        using var client = await GetRestClientAsync();
        // The body text comes from the injected serializer, so its settings decide property names
        // and formats.
        var serializedString = GenericJsonSerializer.Serialize(dto);
        using var response = await client.PostAsJsonAsync(apiUri, serializedString);
        
        return await this.DeserializeResponseAsync<TResponse>(response, returnDefaultObjectForInternalServerError);
    }

    protected async Task<string> ExecutePostAsJsonAsync<TRequest>(System.Uri apiUri, TRequest dto)
    {
        using var client = await GetRestClientAsync();
        var serializedString = GenericJsonSerializer.Serialize(dto);
        using var response = await client.PostAsJsonAsync(apiUri, serializedString);
        if (!response.IsSuccessStatusCode)
        {
            throw CreateApiException(response);
        }
        // On success this yields the status name, for example "OK" for 200 or "NoContent" for 204.
        return response.StatusCode.ToString();
    }

    protected async Task<TResponse> ExecutePostAsFormUrlEncodedAsync<TResponse>(
        System.Uri apiUri, 
        FormUrlEncodedContent pairsEncoded,
        bool returnDefaultObjectForInternalServerError = false)
    {
        using var client = await GetRestClientAsync();
        using var response = await client.PostAsync(apiUri, pairsEncoded);

        return await this.DeserializeResponseAsync<TResponse>(response, returnDefaultObjectForInternalServerError);
    }

    protected async Task<TResponse> ExecutePutAsJsonAsync<TRequest, TResponse>(System.Uri apiUri, TRequest dto, bool returnDefaultObjectForInternalServerError = false)
    {
        using var client = await GetRestClientAsync();

        var serializedString = GenericJsonSerializer.Serialize(dto);
        
        using var response = await client.PutAsJsonAsync(apiUri, serializedString);
        
        return await this.DeserializeResponseAsync<TResponse>(response, returnDefaultObjectForInternalServerError);
    }

    protected async Task<string> ExecutePatchAsync<TRequest>(System.Uri apiUri, TRequest dto)
    {
        using var client = await GetRestClientAsync();
        var serializedString = GenericJsonSerializer.Serialize(dto);
        using var response = await client.PatchAsync(apiUri, serializedString);
        if (!response.IsSuccessStatusCode)
        {
            throw CreateApiException(response);
        }
        
        return response.StatusCode.ToString();
    }
    
    protected async Task<string> ExecuteDeleteAsync(System.Uri apiUri)
    {
        using var client = await GetRestClientAsync();
        var request = new HttpRequestMessage(HttpMethod.Delete, apiUri);
        using var response = await client.SendAsync(request);
        if (!response.IsSuccessStatusCode)
        {
            throw CreateApiException(response);
        }
        return response.StatusCode.ToString();
    }
   
    protected virtual ApiException CreateApiException(HttpResponseMessage response)
    {
        // This method is synchronous, so it blocks while reading the body.
        var contentString = response.Content.ReadAsStringAsync().Result;
        // Shape template for DeserializeAnonymous: a Message string and a ModelState map from
        // field names to error lists.
        var typeExample = new
        {
            Message = "",
            ModelState = new Dictionary<string, string[]>()
        };
        // The exception is built from the response first, so it is still returned when the body
        // cannot be parsed.
        var apiException = new ApiException(response);
        try
        {
            var responseObjectKeys = GenericJsonSerializer.DeserializeAnonymous(contentString, typeExample);
            if (responseObjectKeys?.ModelState is not null)
            {
                // Each ModelState entry becomes one string with its messages joined by ". ". These
                // are stored in Data under keys 0, 1, 2 in entry order, and a null list gives an
                // empty string. For example, {"Name":["required","too long"]} gives Data[0] =
                // "required. too long".
                var extracted = responseObjectKeys.ModelState.Select(kvp => string.Join(". ", kvp.Value ?? System.Array.Empty<string>()));
                
                for (int i = 0; i < extracted.Count(); i++)
                {
                    apiException.Data.Add(i, extracted.ElementAt(i));
                }
            } 
            else
            {
                // Without ModelState, the body is read as a flat string map and each pair is
                // copied into Data.
                var text = GenericJsonSerializer.Deserialize<Dictionary<string, string>>(contentString);
                foreach (var element in text ?? new Dictionary<string, string>())
                {
                    apiException.Data.Add(element.Key, element.Value);
                }
            }
        }
        catch (System.Exception)
        {
            // A body that cannot be read in either shape leaves Data empty.
        }

        return apiException;
    }

    private async Task<TResponse> DeserializeResponseAsync<TResponse>(HttpResponseMessage response, bool returnDefaultObjectForInternalServerError = false)
    {
        // The checks run in order: 404 always yields default, 500 and 403 yield default only when
        // the flag is set, and every other failure throws ApiException.
        if (!response.IsSuccessStatusCode)
        {
            if (response.StatusCode == HttpStatusCode.NotFound)
            {
                return default;
            }

            if (returnDefaultObjectForInternalServerError)
            {
                if (response.StatusCode == HttpStatusCode.InternalServerError ||
                    response.StatusCode == HttpStatusCode.Forbidden)
                {
                    return default;
                }
            }

            throw CreateApiException(response);
        }

        // A successful body goes whole through the injected serializer into TResponse.
        var contentString = await response.Content.ReadAsStringAsync();
        return GenericJsonSerializer.Deserialize<TResponse>(contentString);
    } 
}
