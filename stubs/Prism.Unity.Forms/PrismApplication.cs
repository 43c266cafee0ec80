// Stand-in for Prism 7.2's Prism.Unity.Forms: PrismApplication and the container extension over Unity.
using Prism.Ioc;
using Unity;
using Unity.Lifetime;
using Unity.Resolution;

namespace Prism.Unity
{
    public abstract class PrismApplication : PrismApplicationBase
    {
        protected PrismApplication(IPlatformInitializer initializer = null) : base(initializer) { }
        protected override IContainerExtension CreateContainerExtension() => new UnityContainerExtension();
    }

    /// <summary>
    /// Prism's class also offers named registrations and FinalizeExtension.
    /// </summary>
    public class UnityContainerExtension : IContainerExtension
    {
        public IUnityContainer Instance { get; } = new UnityContainer();

        public IContainerRegistry RegisterInstance(Type type, object instance) { Instance.RegisterInstance(type, instance); return this; }
        public IContainerRegistry RegisterSingleton(Type from, Type to) { Instance.RegisterType(from, to, new ContainerControlledLifetimeManager()); return this; }
        public IContainerRegistry Register(Type from, Type to) { Instance.RegisterType(from, to); return this; }
        public bool IsRegistered(Type type) => Instance.IsRegistered(type);
        public object Resolve(Type type) => Instance.Resolve(type);

        public object Resolve(Type type, params (Type Type, object Instance)[] parameters) =>
            Instance.Resolve(type, parameters.Select(p => (ResolverOverride)new DependencyOverride(p.Type, p.Instance)).ToArray());
    }
}
