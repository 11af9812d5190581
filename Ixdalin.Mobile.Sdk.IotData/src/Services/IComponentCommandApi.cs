using Ixdalin.DeviceCommunicator.Dto;
using Ixdalin.Mobile.Sdk.IotData.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Ixdalin.Mobile.Sdk.IotData.Services
{
    using Refit;
    using Ixdalin.Mobile.Sdk.IotData.Models.Commands;
    using System.Net.Http;

    /// <summary>
    /// The interface to communicate with the cloud command api
    /// </summary>
    [Headers("Accept: application/json")]
    internal interface IComponentCommandApi
    {
        /// <summary>
        /// Post the payload to fire a new command
        /// </summary>
        /// <param name="componentCommand">the command</param>
        /// <param name="fireAndForget">default false</param>
        /// <returns></returns>
        [Post("/v1/components/command")]
        Task<HttpResponseMessage> PostComponentCommandAsync([Body] ComponentCommand componentCommand, [Query]bool fireAndForget = false);

        /// <summary>
        /// Post the command payload to fire a new command on multiple components
        /// </summary>
        /// <param name="componentCommands">IEnumerable of commands</param>
        /// <param name="fireAndForget">default boolean</param>
        /// <param name="parallel">default true</param>
        /// <returns></returns>
        [Post("/v1/components/commands")]
        Task<ComponentCommandsResponse> PostComponentCommandsAsync(
            [Body] IEnumerable<ComponentCommand> componentCommands,
            [Query] bool fireAndForget = false,
            [Query] bool parallel = true);
    }
}
