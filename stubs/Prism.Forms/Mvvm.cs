// Stand-in for Prism 7.2's view-model location (Prism.Mvvm.ViewModelLocator, ViewModelLocationProvider)
// and the http://prismlibrary.com XAML namespace.
using Xamarin.Forms;

[assembly: XmlnsDefinition("http://prismlibrary.com", "Prism.Mvvm")]
[assembly: XmlnsDefinition("http://prismlibrary.com", "Prism.Services.Dialogs")]
[assembly: XmlnsDefinition("http://prismlibrary.com", "Prism.Navigation.Xaml")]

namespace Prism.Mvvm
{
    public static class ViewModelLocator
    {
        public static readonly BindableProperty AutowireViewModelProperty = BindableProperty.CreateAttached("AutowireViewModel",
            typeof(bool?), typeof(ViewModelLocator), null, propertyChanged: (view, oldValue, newValue) =>
            {
                if ((bool?)newValue == true)
                    ViewModelLocationProvider.AutoWireViewModelChanged(view, (v, vm) => ((BindableObject)v).BindingContext = vm);
            });

        public static bool? GetAutowireViewModel(BindableObject view) => (bool?)view.GetValue(AutowireViewModelProperty);
        public static void SetAutowireViewModel(BindableObject view, bool? value) => view.SetValue(AutowireViewModelProperty, value);
    }

    public static class ViewModelLocationProvider
    {
        static readonly Dictionary<string, Type> Registered = new Dictionary<string, Type>();
        static Func<object, Type, object> _factory = (view, type) => Activator.CreateInstance(type);

        public static void SetDefaultViewModelFactory(Func<object, Type, object> factory) => _factory = factory;
        public static void Register(string viewTypeName, Type viewModelType) => Registered[viewTypeName] = viewModelType;

        // X.Views.FooPage -> X.ViewModels.FooPageViewModel; X.Views.FooView -> X.ViewModels.FooViewModel.
        public static Type GetViewModelType(Type viewType)
        {
            if (Registered.TryGetValue(viewType.ToString(), out var type)) return type;
            var name = viewType.FullName.Replace(".Views.", ".ViewModels.");
            return viewType.Assembly.GetType(name + (name.EndsWith("View") ? "Model" : "ViewModel"));
        }

        public static void AutoWireViewModelChanged(object view, Action<object, object> setDataContext)
        {
            var type = GetViewModelType(view.GetType());
            if (type != null) setDataContext(view, _factory(view, type));
        }
    }
}
