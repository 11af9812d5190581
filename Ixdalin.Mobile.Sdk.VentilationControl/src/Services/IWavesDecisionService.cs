/*
 * Extends IVentilationDecisionService with Waves decision, room type and global room setters, plus
 * the breeze get and set that the base contract lacks.
 */
using System.Threading.Tasks;
using Ixdalin.Mobile.Sdk.VentilationControl.Enums;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Requests;

namespace Ixdalin.Mobile.Sdk.VentilationControl.Services
{
    internal interface IWavesDecisionService : IVentilationDecisionService
    {
        Task SetDecisionSettingsAsync(WavesDecisionSettingsRequest decisionSettingsRequest);
        /// <summary>
        /// Takes the enum alone, while IWavesDecisionApi sets the room type with a
        /// WavesGlobalRoomRequest body.
        /// </summary>
        Task SetRoomTypeAsync(WavesRoomTypesEnum wavesRoomTypesEnum);
        Task SetGlobalRoomSettingsAsync(WavesGlobalRoomRequest globalRoomRequest);
        Task<BreezeSettings> GetDecisionBreezeAsync();
        Task SetDecisionBreezeAsync(BreezeSettings breezeSettings);
    }
}
