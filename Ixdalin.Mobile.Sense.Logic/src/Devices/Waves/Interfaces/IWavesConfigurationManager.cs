using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Enums;
using Ixdalin.Mobile.Sense.Logic.Managers.Interfaces;

namespace Ixdalin.Mobile.Sense.Logic.Devices.Waves.Interfaces;

/// <summary>
/// Configuration manager for Waves devices, adding room flow rates and the global constellation
/// room type to the shared configuration contract.
/// </summary>
public interface IWavesConfigurationManager : IConfigurationManager
{
    /// <summary>
    /// Gets all flow rates
    /// </summary>
    /// <returns></returns>
    Task<Response<Dictionary<RoomType, int>>> GetAllDefaultFlowRates();

    /// <summary>
    /// Sets flow rate
    /// </summary>
    /// <param name="roomType"></param>
    /// <param name="nominal"></param>
    /// <returns></returns>
    Task<Response> ConfigureFlowrateAsync(WavesRoomTypesEnum roomType, double nominal);

    /// <summary>
    /// Gets room type configurated for global constellation
    /// </summary>
    /// <returns></returns>
    Task<Response<WavesRoomTypesEnum>> GetRoomTypeAsync();

    /// <summary>
    /// Sets room type to the global constellation
    /// </summary>
    /// <returns></returns>
    Task<Response> SetRoomTypeAsync(WavesRoomTypesEnum roomType);
}
