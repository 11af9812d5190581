// Stand-in for Prism.Ioc's generic registration extension methods.
namespace Prism.Ioc;

public static class ContainerRegistryExtensions
{
    public static IContainerRegistry Register<TFrom, TTo>(this IContainerRegistry registry) where TTo : TFrom =>
        registry.Register(typeof(TFrom), typeof(TTo));

    public static IContainerRegistry Register<T>(this IContainerRegistry registry, Func<T> factoryMethod) =>
        registry.Register(typeof(T), _ => factoryMethod()!);

    public static IContainerRegistry RegisterSingleton<TFrom, TTo>(this IContainerRegistry registry) where TTo : TFrom =>
        registry.RegisterSingleton(typeof(TFrom), typeof(TTo));
}
