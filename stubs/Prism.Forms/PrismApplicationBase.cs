// Stand-in for Prism 7.2's Prism.PrismApplicationBase: sets up the container, the view-model factory and
// Prism's services, then runs the app's RegisterTypes and OnInitialized, all inside the constructor.
using Prism.Ioc;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services;
using Prism.Services.Dialogs;
using Xamarin.Forms;

namespace Prism
{
    public abstract class PrismApplicationBase : Application
    {
        IContainerExtension _containerExtension;

        public IContainerProvider Container => _containerExtension;
        protected INavigationService NavigationService { get; set; }

        protected PrismApplicationBase(IPlatformInitializer initializer = null)
        {
            // Views get their view model from the container, with a navigation service bound to the page.
            ViewModelLocationProvider.SetDefaultViewModelFactory((view, type) => view is Page page
                ? Container.Resolve(type, (typeof(INavigationService), CreateNavigationService(page)))
                : Container.Resolve(type));
            _containerExtension = CreateContainerExtension();
            RegisterRequiredTypes(_containerExtension);
            initializer?.RegisterTypes(_containerExtension);
            RegisterTypes(_containerExtension);
            NavigationService = CreateNavigationService(null);
            OnInitialized();
        }

        protected abstract IContainerExtension CreateContainerExtension();
        protected abstract void RegisterTypes(IContainerRegistry containerRegistry);
        protected abstract void OnInitialized();

        /// <summary>
        /// Registers only these services; Prism's own RegisterRequiredTypes also adds others such
        /// as IEventAggregator, IApplicationProvider and IDeviceService, which resolve here only if
        /// the app registers them.
        /// </summary>
        protected virtual void RegisterRequiredTypes(IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterInstance<IContainerProvider>(_containerExtension);
            containerRegistry.RegisterInstance<IContainerRegistry>(_containerExtension);
            containerRegistry.Register<INavigationService, PageNavigationService>();
            containerRegistry.RegisterSingleton<IDialogService, DialogService>();
            containerRegistry.RegisterSingleton<IPageDialogService, PageDialogService>();
        }

        internal INavigationService CreateNavigationService(Page page)
        {
            var navigationService = Container.Resolve<INavigationService>();
            if (navigationService is PageNavigationService pageNavigation) pageNavigation.Page = page;
            return navigationService;
        }
    }
}
