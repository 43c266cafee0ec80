// Stand-in for Prism 7.2's XAML navigation extensions (Prism.Navigation.Xaml): {prism:GoBack} gives a
// command that, when executed, goes back from the page holding its target.
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Prism.Navigation.Xaml
{
    public abstract class NavigationExtensionBase : BindableObject, IMarkupExtension<ICommand>, ICommand
    {
        public static readonly BindableProperty UseModalNavigationProperty =
            BindableProperty.Create(nameof(UseModalNavigation), typeof(bool?), typeof(NavigationExtensionBase), null);

        public bool? UseModalNavigation
        {
            get => (bool?)GetValue(UseModalNavigationProperty);
            set => SetValue(UseModalNavigationProperty, value);
        }

        Element _target;

        public ICommand ProvideValue(IServiceProvider serviceProvider)
        {
            _target = (serviceProvider?.GetService(typeof(IProvideValueTarget)) as IProvideValueTarget)?.TargetObject as Element;
            return this;
        }

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => ProvideValue(serviceProvider);

        /// <summary>
        /// CanExecute is always true and CanExecuteChanged never fires, so a second tap during
        /// navigation starts another go-back; Prism's own extension reports false while it is
        /// navigating.
        /// </summary>
        public event EventHandler CanExecuteChanged { add { } remove { } }
        public bool CanExecute(object parameter) => true;

        public async void Execute(object parameter)
        {
            var page = _target as Page;
            for (var e = _target; page == null && e != null; e = e.Parent) page = e as Page;
            await HandleNavigation(((PrismApplicationBase)Application.Current).CreateNavigationService(page ?? PageUtilities.CurrentPage()));
        }

        protected abstract Task HandleNavigation(INavigationService navigationService);
    }

    public class GoBackExtension : NavigationExtensionBase
    {
        protected override Task HandleNavigation(INavigationService navigationService) =>
            navigationService.GoBackAsync(null, UseModalNavigation);
    }
}
