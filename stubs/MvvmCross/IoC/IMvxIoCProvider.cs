// Replacement of the MvvmCross package, written for this project: the container's contract.
using System;

namespace MvvmCross.IoC
{
    /// <summary>
    /// A subset of MvvmCross's contract: CallbackWhenRegistered, for one, is absent.
    /// </summary>
    public interface IMvxIoCProvider
    {
        bool CanResolve<T>() where T : class;

        bool CanResolve(Type type);

        T Resolve<T>() where T : class;

        object Resolve(Type type);

        bool TryResolve<T>(out T resolved) where T : class;

        bool TryResolve(Type type, out object resolved);

        void RegisterSingleton<TInterface>(TInterface instance) where TInterface : class;

        void RegisterSingleton(Type type, Func<object> constructor);

        /// <summary>Registers a type built anew on each resolve; an open generic pair (ILogger&lt;&gt;, Logger&lt;&gt;) is closed on demand.</summary>
        void RegisterType(Type interfaceType, Type implementationType);

        TInterface ConstructAndRegisterSingleton<TInterface, TType>() where TInterface : class where TType : class, TInterface;

        void LazyConstructAndRegisterSingleton<TInterface, TType>() where TInterface : class where TType : class, TInterface;

        T IoCConstruct<T>() where T : class;

        object IoCConstruct(Type type);
    }
}
