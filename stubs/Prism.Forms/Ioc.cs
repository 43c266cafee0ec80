// Stand-in for Prism 7.2's container abstraction (Prism.Core / Prism.Forms): IPlatformInitializer,
// IContainerProvider, IContainerRegistry and the registration helpers the app calls.
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services.Dialogs;
using Xamarin.Forms;

namespace Prism
{
    public interface IPlatformInitializer
    {
        void RegisterTypes(Ioc.IContainerRegistry containerRegistry);
    }
}

namespace Prism.Ioc
{
    public interface IContainerProvider
    {
        object Resolve(Type type);
        object Resolve(Type type, params (Type Type, object Instance)[] parameters);
    }

    /// <summary>
    /// Only four of Prism's registration members are declared here; Prism's own registry also has
    /// named forms such as Register(Type, Type, string).
    /// </summary>
    public interface IContainerRegistry
    {
        IContainerRegistry RegisterInstance(Type type, object instance);
        IContainerRegistry RegisterSingleton(Type from, Type to);
        IContainerRegistry Register(Type from, Type to);
        bool IsRegistered(Type type);
    }

    public interface IContainerExtension : IContainerProvider, IContainerRegistry { }

    public static class IContainerProviderExtensions
    {
        public static T Resolve<T>(this IContainerProvider provider) => (T)provider.Resolve(typeof(T));
        public static T Resolve<T>(this IContainerProvider provider, params (Type Type, object Instance)[] parameters) =>
            (T)provider.Resolve(typeof(T), parameters);
    }

    public static class IContainerRegistryExtensions
    {
        public static IContainerRegistry Register<TFrom, TTo>(this IContainerRegistry r) where TTo : TFrom =>
            r.Register(typeof(TFrom), typeof(TTo));
        public static IContainerRegistry RegisterSingleton<TFrom, TTo>(this IContainerRegistry r) where TTo : TFrom =>
            r.RegisterSingleton(typeof(TFrom), typeof(TTo));
        public static IContainerRegistry RegisterSingleton<T>(this IContainerRegistry r) =>
            r.RegisterSingleton(typeof(T), typeof(T));
        public static IContainerRegistry RegisterInstance<T>(this IContainerRegistry r, T instance) =>
            r.RegisterInstance(typeof(T), instance);

        // Pages are found by name when navigating; the view model by convention unless given here.
        public static void RegisterForNavigation<TView>(this IContainerRegistry r, string name = null) where TView : Page =>
            PageNavigationRegistry.Register(name ?? typeof(TView).Name, typeof(TView));

        public static void RegisterForNavigation<TView, TViewModel>(this IContainerRegistry r, string name = null) where TView : Page
        {
            r.RegisterForNavigation<TView>(name);
            ViewModelLocationProvider.Register(typeof(TView).ToString(), typeof(TViewModel));
        }

        public static void RegisterDialog<TView, TViewModel>(this IContainerRegistry r, string name = null) where TView : View
        {
            DialogService.Registry[name ?? typeof(TView).Name] = typeof(TView);
            ViewModelLocationProvider.Register(typeof(TView).ToString(), typeof(TViewModel));
        }
    }
}
