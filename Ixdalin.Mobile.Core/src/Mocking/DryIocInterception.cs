namespace Ixdalin.Mobile.Core.Mocking
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Castle.DynamicProxy;
    using DryIoc;
    using Prism.Ioc;

    public static class DryIocInterception
    {
        /// <summary>
        /// One DefaultProxyBuilder is shared, so later registrations of the same service reuse
        /// proxy types it already generated.
        /// </summary>
        private static DefaultProxyBuilder _proxyBuilder;

        private static DefaultProxyBuilder ProxyBuilder => _proxyBuilder ?? (_proxyBuilder = new DefaultProxyBuilder());

        /// <summary>
        /// Registers a Castle proxy as a DryIoc decorator of TService. TInterceptor must itself be
        /// resolvable, because the interceptor array is resolved as TInterceptor[].
        /// </summary>
        public static void Intercept<TService, TInterceptor>(this IRegistrator registrator, object serviceKey = null)
            where TInterceptor : class, IInterceptor
        {
            var serviceType = typeof(TService);

            Type proxyType;
            // Interfaces get an interface proxy that forwards to the decorated instance. Classes
            // get a class proxy with a target, which can intercept only virtual members.
            if (serviceType.IsInterface)
            {
                proxyType = ProxyBuilder
                    .CreateInterfaceProxyTypeWithTargetInterface(serviceType, Type.EmptyTypes, ProxyGenerationOptions.Default);
            }
            else if (serviceType.IsClass)
            {
                proxyType = ProxyBuilder
                    .CreateClassProxyTypeWithTarget(serviceType, Type.EmptyTypes, ProxyGenerationOptions.Default);
            }
            else
            {
                // Value types and other non-class, non-interface types cannot be proxied.
                // Registration fails here, before anything reaches the container.
                throw new ArgumentException($"Intercepted service type {serviceType} is not a supported, cause it is nor a class nor an interface");
            }

            // The first public constructor with parameters takes the interceptors and the target.
            // useDecorateeReuse gives the proxy the decorated service's lifetime, and serviceKey
            // limits decoration to that keyed registration.
            registrator.Register(serviceType, proxyType, made: Made.Of(
                pt => pt.PublicConstructors().FindFirst(ctor => ctor.GetParameters().Length > 0),
                Parameters.Of.Type<IInterceptor[]>(typeof(TInterceptor[]))), setup: Setup.DecoratorOf(useDecorateeReuse: true, serviceKey: serviceKey)
            );
        }

        /// <summary>
        /// Proxy creation is the same as in Intercept, but the interceptor parameter is requested
        /// as IAsyncInterceptor[].
        /// </summary>
        public static void InterceptAsync<TService>(this IRegistrator registrator, object serviceKey = null)
        {
            var serviceType = typeof(TService);

            Type proxyType;
            if (serviceType.IsInterface)
            {
                proxyType = ProxyBuilder
                    .CreateInterfaceProxyTypeWithTargetInterface(serviceType, Type.EmptyTypes, ProxyGenerationOptions.Default);
            }
            else if (serviceType.IsClass)
            {
                proxyType = ProxyBuilder
                    .CreateClassProxyTypeWithTarget(serviceType, Type.EmptyTypes, ProxyGenerationOptions.Default);
            }
            else
            {
                throw new ArgumentException($"Intercepted service type {serviceType} is not a supported, cause it is nor a class nor an interface");
            }

            registrator.Register(serviceType, proxyType, made: Made.Of(
                pt => pt.PublicConstructors().FindFirst(ctor => ctor.GetParameters().Length > 0),
                Parameters.Of.Type<IInterceptor[]>(r => r.Resolve<IAsyncInterceptor[]>().Select(i => i.ToInterceptor()).ToArray())), setup: Setup.DecoratorOf(useDecorateeReuse: true, serviceKey: serviceKey)
            );
        }

        /// <summary>
        /// Find first element matching then predicate or null,
        /// The predicate is applied in order of element and the source could be any IEnumerable, 
        /// If source is null then predicate not applied and result is null.
        /// </summary>
        /// <typeparam name="T">The type of the element</typeparam>
        /// <param name="source">The elements collection to search through</param>
        /// <param name="predicate">The predicate to apply for every element while searching for the first matching one</param>
        /// <returns>The first matched value or null if not found</returns>
        public static T FindFirst<T>(this T[] source, Func<T, bool> predicate)
        {
            // A null or empty array returns default(T) without calling the predicate. Otherwise
            // the first match in index order wins.
            if (source != null && source.Length != 0)
            {
                for (var i = 0; i < source.Length; i++)
                {
                    var item = source[i];
                    if (predicate(item))
                    {
                        return item;
                    }
                }
            }

            return default(T);
        }

        /// <summary>
        /// Find first element matching then predicate or null,
        /// The predicate is applied in order of element and the source could be any IEnumerable, 
        /// If source is null then predicate not applied and result is null.
        /// </summary>
        /// <typeparam name="T">The type of the element</typeparam>
        /// <param name="source">The elements collection to search through</param>
        /// <param name="predicate">The predicate to apply for every element while searching for the first matching one</param>
        /// <returns>The first matched value or null if not found</returns>
        public static T FindFirst<T>(this IEnumerable<T> source, Func<T, bool> predicate)
        {
            // Arrays take the indexed loop above; any other sequence goes to LINQ FirstOrDefault.
            if (source is T[] arr)
            {
                return arr.FindFirst(predicate);
            }

            return source.FirstOrDefault(predicate);
        }

        public static IContainer GetContainer(this IContainerRegistry containerRegistry)
        {
            // Throws InvalidCastException unless the registry is the DryIoc-backed Prism container
            // extension.
            return ((IContainerExtension<IContainer>)containerRegistry).Instance;
        }
    }
}
