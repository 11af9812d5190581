/*
 * Builds Response objects for common outcomes: a null argument, a lost connection, a success
 * carrying a model, and control results reduced to their failures.
 */
using System.Linq;
using Ixdalin.Mobile.Core.Logic.Constants;
using Ixdalin.Mobile.Sdk.Core.Models;

namespace Ixdalin.Mobile.Core.Logic.Managers
{
    public static class ResponseFactory
    {
        public static Response ForArgumentNull(string argumentName, string errorCode)
        {
            // The error code serves both as the response code and as the validation error's code,
            // paired with the argument name; the collection initializer needs ValidationErrors to
            // be created already.
            return new Response(errorCode)
            {
                ValidationErrors =
                {
                    new ValidationError(argumentName, errorCode)
                }
            };
        }

        public static Response<T> ForArgumentNull<T>(string argumentName, string errorCode)
        {
            // Same as the non-generic form, but with a default model.
            var response = new Response<T>(default, errorCode);
            response.ValidationErrors.Add(new ValidationError(argumentName, errorCode));
            return response;
        }

        public static Response ForNoConnection()
        {
            return new Response(ErrorConstants.NoConnection);
        }

        public static Response<T> ForNoConnection<T>()
        {
            return new Response<T>(default, ErrorConstants.NoConnection);
        }

        public static Response<T> AsResponse<T>(this T model)
        {
            return new Response<T>(model);
        }

        public static ControlResponse AsResponse(this ControlResult model)
        {
            // Only statuses with Success false are kept; a result with no failures yields a
            // ControlResponse with an empty list.
            return new ControlResponse(model
                .Statuses
                .Where(c => c.Success == false)
                .ToList()
            );
        }

        public static ControlResponse AsControlResponse(this Response model)
        {
            return new ControlResponse(model);
        }
    }
}
