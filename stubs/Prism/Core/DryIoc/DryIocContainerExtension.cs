// Stand-in for Prism.DryIoc.DryIocContainerExtension: a small container with constructor injection.
using System.Reflection;
using Prism.Ioc;

namespace Prism.DryIoc;

/// <summary>
/// Keeps registrations by (service type, name); the last registration of a key wins and
/// registrations may be added while the container is already in use. Types are built through the
/// public constructor with the most parameters that can all be resolved; unregistered concrete
/// classes are built as transients; IEnumerable&lt;T&gt; yields every registration of T.
/// </summary>
public class DryIocContainerExtension : IContainerExtension
{
    private sealed class Registration
    {
        public Type? ImplementationType { get; init; }
        public Func<IContainerProvider, object>? Factory { get; init; }
        public bool IsSingleton { get; init; }
        public object? Instance { get; set; }
    }

    /// <summary>
    /// Keyed by type and name, so a second registration of the same pair replaces the first and
    /// IEnumerable&lt;T&gt; yields one item per name; DryIoc under Prism's rules keeps both and
    /// resolves the last one for a single service.
    /// </summary>
    private readonly Dictionary<(Type Type, string Name), Registration> _registrations = new();

    [ThreadStatic]
    private static HashSet<Type>? _constructing;

    public DryIocContainerExtension()
    {
        RegisterInstance(typeof(IContainerExtension), this);
        RegisterInstance(typeof(IContainerProvider), this);
        RegisterInstance(typeof(IContainerRegistry), this);
    }

    private IContainerRegistry Add(Type type, string name, Registration registration)
    {
        lock (_registrations)
        {
            _registrations[(type, name)] = registration;
        }

        return this;
    }

    private Registration? Find(Type type, string name)
    {
        lock (_registrations)
        {
            return _registrations.GetValueOrDefault((type, name));
        }
    }

    public IContainerRegistry RegisterInstance(Type type, object instance) =>
        Add(type, string.Empty, new Registration { IsSingleton = true, Instance = instance });

    public IContainerRegistry RegisterSingleton(Type from, Type to) =>
        Add(from, string.Empty, new Registration { ImplementationType = to, IsSingleton = true });

    public IContainerRegistry RegisterSingleton(Type type, Func<IContainerProvider, object> factoryMethod) =>
        Add(type, string.Empty, new Registration { Factory = factoryMethod, IsSingleton = true });

    public IContainerRegistry Register(Type from, Type to) => Register(from, to, string.Empty);

    public IContainerRegistry Register(Type from, Type to, string name) =>
        Add(from, name, new Registration { ImplementationType = to });

    public IContainerRegistry Register(Type type, Func<IContainerProvider, object> factoryMethod) =>
        Add(type, string.Empty, new Registration { Factory = factoryMethod });

    public bool IsRegistered(Type type) => IsRegistered(type, string.Empty);

    public bool IsRegistered(Type type, string name) => Find(type, name) != null;

    public object Resolve(Type type) => Resolve(type, Array.Empty<(Type, object)>());

    public object Resolve(Type type, string name)
    {
        var registration = Find(type, name) ?? throw new InvalidOperationException($"Nothing is registered as {type.FullName} under the name '{name}'.");
        return Create(registration, Array.Empty<(Type, object)>());
    }

    public object Resolve(Type type, params (Type Type, object Instance)[] parameters)
    {
        // A failed resolve throws InvalidOperationException in this stub, while Prism wraps
        // resolution failures in ContainerResolutionException.
        if (!CanResolve(type, parameters, new HashSet<Type>()))
        {
            throw new InvalidOperationException($"Cannot resolve {type.FullName}: it is not registered and no public constructor has parameters that can all be resolved{Unresolvable(type, parameters)}.");
        }

        return ResolveDependency(type, parameters);
    }

    private bool CanResolve(Type type, (Type Type, object Instance)[] parameters, HashSet<Type> visiting)
    {
        if (parameters.Any(p => p.Type == type) || Find(type, string.Empty) != null || IsEnumerable(type, out _))
        {
            return true;
        }

        if (!IsConstructible(type) || !visiting.Add(type))
        {
            return false;
        }

        var result = FindConstructor(type, parameters, visiting) != null;
        visiting.Remove(type);
        return result;
    }

    private ConstructorInfo? FindConstructor(Type type, (Type Type, object Instance)[] parameters, HashSet<Type> visiting) =>
        type.GetConstructors()
            .OrderByDescending(c => c.GetParameters().Length)
            .FirstOrDefault(c => c.GetParameters().All(p => p.HasDefaultValue || CanResolve(p.ParameterType, parameters, visiting)));

    private object ResolveDependency(Type type, (Type Type, object Instance)[] parameters)
    {
        foreach (var parameter in parameters)
        {
            if (parameter.Type == type)
            {
                return parameter.Instance;
            }
        }

        var registration = Find(type, string.Empty);
        if (registration != null)
        {
            return Create(registration, parameters);
        }

        if (IsEnumerable(type, out var itemType))
        {
            List<Registration> all;
            lock (_registrations)
            {
                all = _registrations.Where(r => r.Key.Type == itemType).Select(r => r.Value).ToList();
            }

            var items = Array.CreateInstance(itemType, all.Count);
            for (var i = 0; i < all.Count; i++)
            {
                items.SetValue(Create(all[i], parameters), i);
            }

            return items;
        }

        return Construct(type, parameters);
    }

    private object Create(Registration registration, (Type Type, object Instance)[] parameters)
    {
        if (!registration.IsSingleton)
        {
            return registration.Factory?.Invoke(this) ?? Construct(registration.ImplementationType!, parameters);
        }

        lock (registration)
        {
            // Singletons are built once, without the caller's parameters, which belong to one resolve.
            return registration.Instance ??= registration.Factory?.Invoke(this)
                ?? Construct(registration.ImplementationType!, Array.Empty<(Type, object)>());
        }
    }

    private object Construct(Type type, (Type Type, object Instance)[] parameters)
    {
        var constructor = FindConstructor(type, parameters, new HashSet<Type> { type })
            ?? throw new InvalidOperationException($"Cannot construct {type.FullName}: no public constructor has parameters that can all be resolved{Unresolvable(type, parameters)}.");

        _constructing ??= new HashSet<Type>();
        if (!_constructing.Add(type))
        {
            throw new InvalidOperationException($"Cannot construct {type.FullName}: it depends on itself.");
        }

        try
        {
            var arguments = constructor.GetParameters()
                .Select(p => p.HasDefaultValue && !CanResolve(p.ParameterType, parameters, new HashSet<Type> { type })
                    ? p.DefaultValue
                    : ResolveDependency(p.ParameterType, parameters))
                .ToArray();
            return constructor.Invoke(BindingFlags.DoNotWrapExceptions, null, arguments, null);
        }
        finally
        {
            _constructing.Remove(type);
        }
    }

    /// <summary>Names the parameters of the largest constructor that cannot be resolved, for the error message.</summary>
    private string Unresolvable(Type type, (Type Type, object Instance)[] parameters)
    {
        var constructor = type.GetConstructors().MaxBy(c => c.GetParameters().Length);
        var missing = constructor?.GetParameters()
            .Where(p => !p.HasDefaultValue && !CanResolve(p.ParameterType, parameters, new HashSet<Type> { type }))
            .Select(p => p.ParameterType.Name).ToList();
        return missing is { Count: > 0 } ? " (missing: " + string.Join(", ", missing) + ")" : string.Empty;
    }

    /// <summary>
    /// Delegates are never built, so a Func&lt;T&gt; dependency cannot be resolved here, whereas
    /// Prism's rules let DryIoc supply Func&lt;T&gt; and Lazy&lt;T&gt; without any registration.
    /// </summary>
    private static bool IsConstructible(Type type) =>
        type.IsClass && !type.IsAbstract && !type.ContainsGenericParameters && type != typeof(string)
        && !typeof(Delegate).IsAssignableFrom(type) && !type.IsArray;

    private static bool IsEnumerable(Type type, out Type itemType)
    {
        var isEnumerable = type.IsGenericType && type.GetGenericTypeDefinition() == typeof(IEnumerable<>);
        itemType = isEnumerable ? type.GetGenericArguments()[0] : type;
        return isEnumerable;
    }
}
