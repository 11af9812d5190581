/*
 * Exchanges a refresh token for a new token by posting an OAuth2 refresh_token grant as a form to
 * a login.microsoftonline.com token endpoint and reading the JSON reply with Newtonsoft.Json. The
 * outcome is wrapped in a ResponseType that reports success only when the reply carries a
 * non-empty access token.
 */
namespace Ixdalin.Mobile.Sdk.VentilationControl.Extensions
{
    using System;
    using System.Collections.Generic;
    using System.Net.Http;
    using System.Threading.Tasks;
    using Newtonsoft.Json;
    using Ixdalin.Mobile.Sdk.VentilationControl.Models;

    public class TokenExtension
    {
        public async Task<ResponseType<Token>> RefreshToken(Token token)
        {
            // Starts as a failure, so every path that skips the success branch returns IsSuccess
            // false.
            ResponseType<Token> localResponse = new()
            {
                IsSuccess = false,
            };

            try
            {
                // A 5-second timeout surfaces as an exception, which the outer catch reports with
                // the connectivity message.
                HttpClient client = new() { Timeout = TimeSpan.FromSeconds(5) };
                var tokenEP = "https://login.microsoftonline.com/YOUR_TENANT_ID/oauth2/token";
                // The caller's refresh token is the only value in this form taken from the input.
                var tokenKeyValues = new Dictionary<string, string>
                {
                    { "refresh_token", token.RefreshToken },
                    { "grant_type", "refresh_token" },
                    { "client_secret", "YOUR_CLIENT_SECRET" },
                    { "client_id", "YOUR_CLIENT_ID" },
                    { "resource", "YOUR_CLIENT_ID" },
                };

                using FormUrlEncodedContent content = new(tokenKeyValues);
                var response = await client.PostAsync(tokenEP, content);
                var responseString = await response.Content.ReadAsStringAsync();
                try
                {
                    var refreshToken = JsonConvert.DeserializeObject<Token>(responseString);
                    // An error reply has no access token, and an empty body deserializes to null,
                    // which throws into the inner catch. Either way the result stays unsuccessful,
                    // with no Errors set.
                    if (!string.IsNullOrEmpty(refreshToken.AccessToken))
                    {
                        localResponse.Result = refreshToken;
                        localResponse.IsSuccess = true;
                    }
                }
                catch (Exception)
                {
                }

                return localResponse;
            }
            catch (Exception)
            {
                // Any exception from sending or reading ends up here with this one message.
                localResponse.Errors = new List<Error>() { new Error() { Message = "No internet connection!" } };
                return localResponse;
            }
        }
    }
}
