/*
 * Maps API success flags onto Response objects: a true flag gives a success, a false one a failure
 * with an empty error code and the API's message.
 */
using Ixdalin.Mobile.Sdk.Core.Models;

namespace Ixdalin.Mobile.Core.Logic.Managers
{
    public static class SuccessResponseExtensions
    {
        public static Response AsResponse(this Sdk.Core.Api.SuccessResponse successResponse)
        {
            if (successResponse.Success)
                return new Response();
            else
                return new Response(string.Empty, successResponse.Message);
        }

        /// <summary>
        /// On failure the model is still attached, so callers get it alongside the error.
        /// </summary>
        public static Response<T> AsResponse<T>(this Sdk.Core.Api.SuccessResponse successResponse, T model)
        {
            if (successResponse.Success)
                return new Response<T>(model);
            else
                return new Response<T>(model, string.Empty, successResponse.Message);
        }

        /// <summary>
        /// Applies the same mapping to room-creation results, which are a separate type.
        /// </summary>
        public static Response AsResponse(this Sdk.Core.Api.CreateRoomSuccessResponse createRoomSuccessResponse)
        {
            if (createRoomSuccessResponse.Success)
                return new Response();
            else
                return new Response(string.Empty, createRoomSuccessResponse.Message);
        }
    }
}
