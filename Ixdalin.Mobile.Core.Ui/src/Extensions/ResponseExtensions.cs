/*
 * Returns the error code of the first failed response, or null when every response succeeded. It
 * throws ArgumentException when IsNullOrEmpty reports the array as null or empty.
 */
using System.Reflection;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Core.Ui;

namespace Ixdalin.Mobile.Core.Ui.Extensions;

public static class ResponseExtensions
{
    public static string GetErrorCode(this Response[] responses)
    {
        if (responses.IsNullOrEmpty())
            throw new ArgumentException($"responses cannot be null or empty in {MethodBase.GetCurrentMethod()}");

        return responses.OfType<Response>().FirstOrDefault(x => !x.IsSuccess)?.ErrorCode;
    }
}
