/*
 * Refit contract that inherits every IVentilationDecisionApi endpoint and adds PUTs for decision,
 * room and room type settings.
 */
using System.Threading.Tasks;
using Refit;
using Ixdalin.Mobile.Sdk.VentilationControl.Requests;

namespace Ixdalin.Mobile.Sdk.VentilationControl.Services
{
    internal interface IWavesDecisionApi : IVentilationDecisionApi
    {
        [Put("/v1/decision")]
        Task SetDecisionSettingsAsync([Body] WavesDecisionSettingsRequest decisionSettingsRequest);
        
        [Put("/v1/decision/room")]
        Task SetRoomSettingsAsync([Body] WavesGlobalRoomRequest roomRequest);

        /// <summary>
        /// Sends the same WavesGlobalRoomRequest type as the room PUT, but to the type path.
        /// </summary>
        [Put("/v1/decision/room/type")]
        Task SetRoomTypeAsync([Body] WavesGlobalRoomRequest roomType);
    }
}
