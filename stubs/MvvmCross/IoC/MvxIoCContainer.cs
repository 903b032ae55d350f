// Replacement of the MvvmCross package, written for this project: a working container with
// singletons (eager and lazy), per-resolve types, open generics and constructor injection.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace MvvmCross.IoC
{
    public class MvxIoCContainer : IMvxIoCProvider
    {
        private readonly object _lock = new object();
        private readonly Dictionary<Type, Func<object>> _resolvers = new Dictionary<Type, Func<object>>();
        private readonly Dictionary<Type, Type> _openGenerics = new Dictionary<Type, Type>();

        public bool CanResolve<T>() where T : class => CanResolve(typeof(T));

        public bool CanResolve(Type type)
        {
            lock (_lock)
            {
                return _resolvers.ContainsKey(type)
                    || (type.IsGenericType && _openGenerics.ContainsKey(type.GetGenericTypeDefinition()));
            }
        }

        public T Resolve<T>() where T : class => (T)Resolve(typeof(T));

        public object Resolve(Type type)
        {
            if (TryResolve(type, out var resolved))
            {
                return resolved;
            }
            throw new MvxIoCResolveException($"Failed to resolve type {type.FullName}");
        }

        public bool TryResolve<T>(out T resolved) where T : class
        {
            var found = TryResolve(typeof(T), out var value);
            resolved = value as T;
            return found;
        }

        public bool TryResolve(Type type, out object resolved)
        {
            Func<object> resolver;
            Type openImplementation = null;
            lock (_lock)
            {
                if (!_resolvers.TryGetValue(type, out resolver) && type.IsGenericType)
                {
                    _openGenerics.TryGetValue(type.GetGenericTypeDefinition(), out openImplementation);
                }
            }
            if (resolver != null)
            {
                resolved = resolver();
                return true;
            }
            if (openImplementation != null)
            {
                resolved = IoCConstruct(openImplementation.MakeGenericType(type.GetGenericArguments()));
                return true;
            }
            resolved = null;
            return false;
        }

        public void RegisterSingleton<TInterface>(TInterface instance) where TInterface : class
            => Register(typeof(TInterface), () => instance);

        public void RegisterSingleton(Type type, Func<object> constructor)
        {
            var lazy = new Lazy<object>(constructor, LazyThreadSafetyMode.ExecutionAndPublication);
            Register(type, () => lazy.Value);
        }

        public void RegisterType(Type interfaceType, Type implementationType)
        {
            if (interfaceType.IsGenericTypeDefinition)
            {
                lock (_lock)
                {
                    _openGenerics[interfaceType] = implementationType;
                }
                return;
            }
            Register(interfaceType, () => IoCConstruct(implementationType));
        }

        public TInterface ConstructAndRegisterSingleton<TInterface, TType>() where TInterface : class where TType : class, TInterface
        {
            var instance = (TInterface)IoCConstruct(typeof(TType));
            RegisterSingleton(instance);
            return instance;
        }

        public void LazyConstructAndRegisterSingleton<TInterface, TType>() where TInterface : class where TType : class, TInterface
            => RegisterSingleton(typeof(TInterface), () => IoCConstruct(typeof(TType)));

        public T IoCConstruct<T>() where T : class => (T)IoCConstruct(typeof(T));

        /// <summary>Builds the type through the constructor with the most parameters that can all be supplied.</summary>
        public object IoCConstruct(Type type)
        {
            // MvvmCross tries only the public constructor with the most parameters and throws if
            // that one cannot be satisfied. This stub falls back to shorter constructors whose
            // parameters can all be supplied, and uses protected or internal constructors when a
            // type has no public one.
            var candidates = type.GetConstructors();
            if (candidates.Length == 0)
            {
                candidates = type.GetConstructors(BindingFlags.NonPublic | BindingFlags.Instance).Where(c => !c.IsPrivate).ToArray();
            }
            var constructors = candidates.OrderByDescending(c => c.GetParameters().Length);
            foreach (var constructor in constructors)
            {
                var parameters = constructor.GetParameters();
                if (!parameters.All(p => p.HasDefaultValue || CanResolve(p.ParameterType)))
                {
                    continue;
                }
                // Resolving a parameter can recurse back into IoCConstruct. This stub makes no
                // check for dependency cycles, unlike MvvmCross, which can detect circular
                // references among singletons and report them.
                var arguments = parameters
                    .Select(p => CanResolve(p.ParameterType) ? Resolve(p.ParameterType) : p.DefaultValue)
                    .ToArray();
                try
                {
                    return constructor.Invoke(arguments);
                }
                catch (TargetInvocationException e)
                {
                    throw new MvxIoCResolveException($"Failed to construct {type.FullName}", e.InnerException);
                }
            }
            var missing = candidates.SelectMany(c => c.GetParameters())
                .Where(p => !p.HasDefaultValue && !CanResolve(p.ParameterType))
                .Select(p => p.ParameterType.Name)
                .Distinct();
            throw new MvxIoCResolveException($"No constructor of {type.FullName} can be satisfied from the container; not registered: {string.Join(", ", missing)}");
        }

        private void Register(Type type, Func<object> resolver)
        {
            lock (_lock)
            {
                _resolvers[type] = resolver;
            }
        }
    }
}
