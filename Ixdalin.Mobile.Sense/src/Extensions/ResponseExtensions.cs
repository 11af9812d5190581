/*
 * Returns the error code of the first failed response in a batch, and rejects a null or empty
 * array up front.
 */
using System;
using System.Linq;
using Ixdalin.Mobile.Sdk.Core.Models;

namespace Ixdalin.Mobile.Sense.Extensions
{
    public static class ResponseExtensions
    {
        public static string GetErrorCode(this Response[] responses)
        {
            if (responses.IsNullOrEmpty())
            {
                throw new ArgumentException($"responses cannot be null or empty in {System.Reflection.MethodBase.GetCurrentMethod()}");
            }

            // OfType skips null entries, and if every response succeeded the result is null.
            return responses
                .OfType<Response>()
                .FirstOrDefault(x => !x.IsSuccess)
                ?.ErrorCode;
        }
    }
    
}
