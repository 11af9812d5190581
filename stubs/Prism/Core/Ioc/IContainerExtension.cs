// Stand-in for Prism.Ioc.IContainerExtension.
namespace Prism.Ioc;

/// <summary>A container that can both register and resolve.</summary>
public interface IContainerExtension : IContainerRegistry, IContainerProvider
{
}
