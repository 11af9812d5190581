/*
 * Hosting environment names, for comparing against environment name strings.
 */
namespace Ixdalin.Link.Utilities.Entities;

public static class EnvironmentConstants
{
    public const string Development = "Development";
    public const string Production = "Production";
    public const string Release = "Release";
    public const string Staging = "Staging";
}
