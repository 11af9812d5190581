using System;
using System.Net;
using System.Net.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Ixdalin.Mobile.Sdk.Core.Exceptions;

namespace Ixdalin.Mobile.Sdk.IotData.Helpers
{
    internal class DataExceptionHelper
    {
        public static void ThrowUserMessageExceptionFromContent(HttpRequestException httpRequestException, string content, HttpStatusCode statusCode)
        {
            // Content may not be JSON; a non-JSON body is treated as having no
            // "error" value so that the request exception is raised.
            JObject jObject = null;
            try
            {
                jObject = JsonConvert.DeserializeObject(content) as JObject;
            }
            catch (JsonReaderException)
            {
            }

            // Check if there is a response with "error" in the body
            if (jObject != null && jObject.TryGetValue("error", out var token))
            {
                // A non-string "error" value such as an object makes Value<string> throw instead
                // of giving a message.
                var messageFromResponse = token.Value<string>();
                throw new UserMessageSdkException(statusCode, messageFromResponse);
            }
            else
            {
                throw new HttpRequestSdkException(httpRequestException, new Exception(content), statusCode);
            }
        }
    }
}
