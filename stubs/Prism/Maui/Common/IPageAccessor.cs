// Stand-in for Prism.Common.IPageAccessor: the page a navigation service (or dialog service) belongs to.
using Microsoft.Maui.Controls;

namespace Prism.Common;

public interface IPageAccessor
{
    Page? Page { get; set; }
}

public class PageAccessor : IPageAccessor
{
    public Page? Page { get; set; }
}
