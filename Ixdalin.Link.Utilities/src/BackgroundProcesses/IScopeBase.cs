/*
 * Contract for the work that HostedServiceBase runs on each scheduled tick.
 */
using System.Threading.Tasks;

namespace Ixdalin.Link.Utilities.BackgroundProcesses;

public interface IScopeBase<TScope>
{
    Task ExecuteProcess();
}
