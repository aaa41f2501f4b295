// Stand-in for Prism.Core: Prism.Ioc (IContainerRegistry, IContainerProvider, IContainerExtension and their generic extension methods).
using System;

namespace Prism.Ioc
{
    public interface IContainerRegistry
    {
        void RegisterInstance(Type type, object instance);
        void RegisterSingleton(Type from, Type to);
        void Register(Type from, Type to);
        void Register(Type from, Type to, string name);
        bool IsRegistered(Type type);
        bool IsRegistered(Type type, string name);
    }

    public interface IContainerProvider
    {
        object Resolve(Type type);
        object Resolve(Type type, string name);
    }

    public interface IContainerExtension : IContainerProvider, IContainerRegistry
    {
        void FinalizeExtension();
        object ResolveViewModelForView(object view, Type viewModelType);
    }

    public interface IContainerExtension<out TContainer> : IContainerExtension
    {
        TContainer Instance { get; }
    }

    public static class IContainerRegistryExtensions
    {
        public static void RegisterInstance<TInterface>(this IContainerRegistry containerRegistry, TInterface instance) => containerRegistry.RegisterInstance(typeof(TInterface), instance);
        public static void RegisterSingleton<TFrom, TTo>(this IContainerRegistry containerRegistry) where TTo : TFrom => containerRegistry.RegisterSingleton(typeof(TFrom), typeof(TTo));
        public static void RegisterSingleton<T>(this IContainerRegistry containerRegistry) => containerRegistry.RegisterSingleton(typeof(T), typeof(T));
        public static void Register<TFrom, TTo>(this IContainerRegistry containerRegistry) where TTo : TFrom => containerRegistry.Register(typeof(TFrom), typeof(TTo));
        public static void Register<TFrom, TTo>(this IContainerRegistry containerRegistry, string name) where TTo : TFrom => containerRegistry.Register(typeof(TFrom), typeof(TTo), name);
        public static void Register<T>(this IContainerRegistry containerRegistry) => containerRegistry.Register(typeof(T), typeof(T));
        public static bool IsRegistered<T>(this IContainerRegistry containerRegistry) => containerRegistry.IsRegistered(typeof(T));
        public static bool IsRegistered<T>(this IContainerRegistry containerRegistry, string name) => containerRegistry.IsRegistered(typeof(T), name);
    }

    public static class IContainerProviderExtensions
    {
        public static T Resolve<T>(this IContainerProvider provider) => (T)provider.Resolve(typeof(T));
        public static T Resolve<T>(this IContainerProvider provider, string name) => (T)provider.Resolve(typeof(T), name);
    }
}
