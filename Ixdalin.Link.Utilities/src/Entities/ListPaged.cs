/*
 * One page of items, together with the total count across all pages.
 */
using System.Collections.Generic;

namespace Ixdalin.Link.Utilities.Entities;

public class ListPaged<T>
{
    public IList<T> Items { get; set; }
    public int TotalCount { get; set; }
}
