/*
 * Public contract for finding a unit by knocking, either once or repeatedly until it succeeds or
 * times out, and for starting and stopping identification.
 */
using System.Threading;
using System.Threading.Tasks;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;

namespace Ixdalin.Mobile.Sdk.VentilationControl.Services
{
    public interface IDiscoveryService
    {
        /// <summary>
        /// seconds defaults to 300, which is five minutes.
        /// </summary>
        Task<KnockActionResponse> KnockUntilSuccessOrTimeOutAsync(CancellationToken cancellationToken, int seconds = 300);
        Task<KnockActionResponse> KnockAsync();
        Task StartIdentificationAsync();
        Task StopIdentificationAsync();
    }
}
