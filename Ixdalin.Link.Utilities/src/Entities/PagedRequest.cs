/*
 * Paging window: how many items to skip, then how many to take.
 */
namespace Ixdalin.Link.Utilities.Entities;

public class PagedRequest
{
    public int Skip { get; set; }
    public int Take { get; set; }
}
