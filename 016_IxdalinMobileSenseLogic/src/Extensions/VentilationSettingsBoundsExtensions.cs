namespace Ixdalin.Mobile.Sense.Logic.Extensions;

using System;
using Models.Configuration;
using Sdk.Core.Models;

/// <summary>
/// Setting limits per device type; any type other than FLOWPLUS or FLOWSTART throws
/// NotSupportedException.
/// </summary>
public static class VentilationSettingsBoundsExtensions
{
    /// <summary>
    /// Both supported types share a minimum reduction of 5.
    /// </summary>
    public static int GetMinimumReductionLevel(this DeviceType device)
    {
        return device switch
        {
            DeviceType.FLOWPLUS or DeviceType.FLOWSTART => 5,
            _ => throw new NotSupportedException("device is not yet supported.")
        };
    }

    /// <summary>
    /// FLOWPLUS allows reduction up to 60 and FLOWSTART up to 30.
    /// </summary>
    public static int GetMaximumReductionLevel(this DeviceType type)
    {
        return type switch
        {
            DeviceType.FLOWPLUS => 60,
            DeviceType.FLOWSTART => 30,
            _ => throw new NotSupportedException("type is not yet supported.")
        };
    }

    public static int GetMinimumVentilationLevel(this DeviceType type)
    {
        return type switch
        {
            DeviceType.FLOWPLUS or DeviceType.FLOWSTART => 10,
            _ => throw new NotSupportedException("type is not yet supported.")
        };
    }

    /// <summary>
    /// FLOWSTART has the higher ventilation ceiling, 50 against 30 for FLOWPLUS.
    /// </summary>
    public static int GetMaximumVentilationLevel(this DeviceType type)
    {
        return type switch
        {
            DeviceType.FLOWPLUS => 30,
            DeviceType.FLOWSTART => 50,
            _ => throw new NotSupportedException("type is not yet supported.")
        };
    }
}
