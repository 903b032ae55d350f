// Replacement of the MvvmCross package, written for this project: the registration chain
// CreatableTypes().EndingWith("...").AsInterfaces().RegisterAsLazySingleton().
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace MvvmCross.IoC
{
    /// <summary>
    /// CreatableTypes here accepts a class whose instance constructors are all non-public, while
    /// MvvmCross keeps only types that have a public instance constructor.
    /// </summary>
    public static class MvxTypeExtensions
    {
        /// <summary>Every non-abstract, non-generic class of the assembly, internal ones included.</summary>
        public static IEnumerable<Type> CreatableTypes(this Assembly assembly)
            => assembly.DefinedTypes
                .Where(t => t.IsClass && !t.IsAbstract && !t.ContainsGenericParameters)
                .Where(t => t.DeclaredConstructors.Any(c => !c.IsStatic))
                .Select(t => t.AsType());

        public static IEnumerable<Type> EndingWith(this IEnumerable<Type> types, string endingWith)
            => types.Where(t => t.Name.EndsWith(endingWith, StringComparison.Ordinal));

        public static IEnumerable<ServiceTypeAndImplementationTypePair> AsInterfaces(this IEnumerable<Type> types)
            => types.Select(t => new ServiceTypeAndImplementationTypePair(t.GetInterfaces().ToList(), t));

        /// <summary>Registers one shared, lazily built instance of each implementation under all its interfaces.</summary>
        public static void RegisterAsLazySingleton(this IEnumerable<ServiceTypeAndImplementationTypePair> pairs)
        {
            foreach (var pair in pairs)
            {
                var implementation = pair.ImplementationType;
                var instance = new Lazy<object>(() => Mvx.IoCProvider.IoCConstruct(implementation));
                foreach (var serviceType in pair.ServiceTypes)
                {
                    Mvx.IoCProvider.RegisterSingleton(serviceType, () => instance.Value);
                }
            }
        }

        public class ServiceTypeAndImplementationTypePair
        {
            public ServiceTypeAndImplementationTypePair(List<Type> serviceTypes, Type implementationType)
            {
                ServiceTypes = serviceTypes;
                ImplementationType = implementationType;
            }

            public List<Type> ServiceTypes { get; }

            public Type ImplementationType { get; }
        }
    }
}
