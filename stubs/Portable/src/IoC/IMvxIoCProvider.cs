// Stand-in for MvvmCross's IoC container contract (MvvmCross.IoC.IMvxIoCProvider).
using System;

namespace MvvmCross.IoC
{
    public interface IMvxIoCProvider
    {
        /// <summary>Registers one shared instance for TInterface.</summary>
        void RegisterSingleton<TInterface>(TInterface theObject) where TInterface : class;

        /// <summary>Registers a shared instance that the factory creates on the first resolve.</summary>
        void RegisterSingleton<TInterface>(Func<TInterface> theConstructor) where TInterface : class;

        /// <summary>Each resolve of TFrom constructs a new TTo, injecting its constructor arguments.</summary>
        void RegisterType<TFrom, TTo>() where TFrom : class where TTo : class, TFrom;

        /// <summary>Each resolve of TInterface calls the factory.</summary>
        void RegisterType<TInterface>(Func<TInterface> constructor) where TInterface : class;

        bool CanResolve<T>() where T : class;
        bool CanResolve(Type type);

        /// <summary>Throws InvalidOperationException when nothing is registered for T.</summary>
        T Resolve<T>() where T : class;
        object Resolve(Type type);
        bool TryResolve<T>(out T resolved) where T : class;

        /// <summary>Creates T (registered or not) through the constructor with the most parameters that can all be resolved.</summary>
        T IoCConstruct<T>() where T : class;
        object IoCConstruct(Type type);
    }
}
