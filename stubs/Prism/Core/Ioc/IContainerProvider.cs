// Stand-in for Prism.Ioc.IContainerProvider.
namespace Prism.Ioc;

/// <summary>Resolves services from the container.</summary>
public interface IContainerProvider
{
    object Resolve(Type type);

    object Resolve(Type type, string name);

    /// <summary>Resolves <paramref name="type"/>, using the given instances for constructor parameters of their types.</summary>
    object Resolve(Type type, params (Type Type, object Instance)[] parameters);

    T Resolve<T>() => (T)Resolve(typeof(T));

    T Resolve<T>(string name) => (T)Resolve(typeof(T), name);
}
