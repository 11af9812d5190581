/*
 * Turns exceptions into failed Response objects. Unless the caller passes a code, the error code
 * is the HTTP status of an SDK status-code exception or the ErrorCode of an MSAL exception; the
 * message is the exception's message. Validation exceptions then replace code and message with
 * those of their first validation error, when there is one.
 */
using System;
using System.Linq;
using Microsoft.Identity.Client;
using Ixdalin.Mobile.Core.Logic.Constants;
using Ixdalin.Mobile.Sdk.Core.Exceptions;
using Ixdalin.Mobile.Sdk.Core.Models;

namespace Ixdalin.Mobile.Core.Logic.Managers
{
    public static class ExceptionExtensions
    {
        public static Response AsErrorResponse(this Exception exception)
        {
            return new Response(exception.RetrieveErrorCodeFromException(), exception.Message);
        }

        public static Response<T> AsErrorResponse<T>(this Exception exception)
        {
            // default fills the model slot, so a failed Response<T> carries null or zero as its
            // value.
            return new Response<T>(default, exception.RetrieveErrorCodeFromException(), exception.Message);
        }

        public static Response AsErrorResponse(this Exception exception, string errorCode)
        {
            return new Response(errorCode, exception.Message);
        }

        public static Response<T> AsErrorResponse<T>(this Exception exception, string errorCode)
        {
            return new Response<T>(default, errorCode, exception.Message);
        }

        public static Response AsValidationErrorResponse(this SdkException<Sdk.Core.Api.ValidationErrorResponse> exception)
        {
            // Starts from the status-based code and exception message, which remain when the
            // content lists no errors.
            var errorResponse = exception.AsErrorResponse();
            errorResponse.SetErrorCodeAndMessageFromValidationError(exception);
            return errorResponse;
        }

        public static Response<T> AsValidationErrorResponse<T>(this SdkException<Sdk.Core.Api.ValidationErrorResponse> exception)
        {
            var errorResponse = exception.AsErrorResponse<T>();
            errorResponse.SetErrorCodeAndMessageFromValidationError(exception);
            return errorResponse;
        }

        private static string RetrieveErrorCodeFromException(this Exception exception)
        {
            // The status is written as its number, so NotFound becomes "404" rather than the enum
            // name.
            if (exception is BaseSdkStatusCodeException statusCodeException) return ((int)statusCodeException.StatusCode).ToString();
            if (exception is MsalException msalException) return msalException.ErrorCode;

            // Any other exception yields a null error code.
            return null;
        }

        private static void SetErrorCodeAndMessageFromValidationError(this Response errorResponse,
            SdkException<Sdk.Core.Api.ValidationErrorResponse> exception)
        {
            // The null-conditional steps make missing content, a missing list or an empty list
            // leave the response unchanged.
            var validationItem = exception.ResponseContent?.Errors?.FirstOrDefault();
            if (validationItem is null) return;
            errorResponse.ErrorCode = validationItem.Code;
            errorResponse.Message = validationItem.Message;
        }
    }
}
