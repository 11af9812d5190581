namespace Ixdalin.Mobile.Sense.Logic.Extensions;

using System;
using Models.Configuration;
using Sdk.Core.Models;

/// <summary>
/// Setting limits per device type; any type other than Waves or HealthBoxGo throws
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
            DeviceType.Waves or DeviceType.HealthBoxGo => 5,
            _ => throw new NotSupportedException("device is not yet supported.")
        };
    }

    /// <summary>
    /// Waves allows reduction up to 60 and HealthBoxGo up to 30.
    /// </summary>
    public static int GetMaximumReductionLevel(this DeviceType type)
    {
        return type switch
        {
            DeviceType.Waves => 60,
            DeviceType.HealthBoxGo => 30,
            _ => throw new NotSupportedException("type is not yet supported.")
        };
    }

    public static int GetMinimumVentilationLevel(this DeviceType type)
    {
        return type switch
        {
            DeviceType.Waves or DeviceType.HealthBoxGo => 10,
            _ => throw new NotSupportedException("type is not yet supported.")
        };
    }

    /// <summary>
    /// HealthBoxGo has the higher ventilation ceiling, 50 against 30 for Waves.
    /// </summary>
    public static int GetMaximumVentilationLevel(this DeviceType type)
    {
        return type switch
        {
            DeviceType.Waves => 30,
            DeviceType.HealthBoxGo => 50,
            _ => throw new NotSupportedException("type is not yet supported.")
        };
    }
}
