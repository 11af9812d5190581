/*
 * Buckets returned by GetPriorityByDate, ordered from Low to Critical.
 */
namespace Ixdalin.Link.Utilities.Extensions.DateTimeExtensions;

public enum PriorityByDate
{
    Low,
    Medium,
    High,
    Critical
}
