// Stand-in for Prism.Ioc.ContainerLocator.
namespace Prism.Ioc;

/// <summary>Static access to the application's container.</summary>
public static class ContainerLocator
{
    private static IContainerExtension? _current;

    /// <summary>The container set with SetContainerExtension.</summary>
    public static IContainerExtension Current =>
        _current ?? throw new InvalidOperationException("No container has been set; call ContainerLocator.SetContainerExtension first.");

    public static IContainerProvider Container => Current;

    public static void SetContainerExtension(IContainerExtension container) => _current = container;
}
