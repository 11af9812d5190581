// Stand-in for Prism.Ioc.IContainerRegistry.
namespace Prism.Ioc;

/// <summary>
/// Registrations of the container. A later registration of the same service (and name) replaces
/// the earlier one; registrations are accepted at any time, also after resolving has started.
/// </summary>
public interface IContainerRegistry
{
    IContainerRegistry RegisterInstance(Type type, object instance);

    IContainerRegistry RegisterSingleton(Type from, Type to);

    IContainerRegistry RegisterSingleton(Type type, Func<IContainerProvider, object> factoryMethod);

    IContainerRegistry Register(Type from, Type to);

    /// <summary>A named mapping, resolved with IContainerProvider.Resolve(type, name) (e.g. a page registered for navigation).</summary>
    IContainerRegistry Register(Type from, Type to, string name);

    IContainerRegistry Register(Type type, Func<IContainerProvider, object> factoryMethod);

    bool IsRegistered(Type type);

    bool IsRegistered(Type type, string name);
}
