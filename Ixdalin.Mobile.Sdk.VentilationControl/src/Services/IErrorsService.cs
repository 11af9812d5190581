/*
 * Declares the error-list endpoints: all errors, only critical ones, only warnings, and a clear.
 * Refit builds IErrorsApi's calls from the routes, and IErrorsService mirrors them with the same
 * result types.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Refit;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Responses;

namespace Ixdalin.Mobile.Sdk.VentilationControl.Services
{
    internal interface IErrorsApi
    {
        [Get("/v1/error")]
        Task<List<ErrorResponse>> GetErrorListAsync();

        [Get("/v1/error/critical")]
        Task<List<ErrorResponse>> GetCriticalErrorListAsync();

        [Get("/v1/error/warning")]
        Task<List<ErrorResponse>> GetWarningErrorListAsync();

        /// <summary>
        /// Clearing is a PUT with no body, unlike the three GETs, and returns a GlobalResult
        /// instead of a list.
        /// </summary>
        [Put("/v1/error/clear")]
        Task<GlobalResult> ClearErrorListAsync();
    }

    internal interface IErrorsService
    {
        Task<List<ErrorResponse>> GetErrorListAsync();
        Task<List<ErrorResponse>> GetCriticalErrorListAsync();
        Task<List<ErrorResponse>> GetWarningListAsync();
        Task<GlobalResult> ClearErrorListAsync();
    }

}
