// Stand-in for Prism 7.2's dialog service (Prism.Services.Dialogs): shows a registered dialog view over the
// current page by putting it into that page's content, and reports the close through the callback.
using System.Reflection;
using Prism.AppModel;
using Prism.Ioc;
using Prism.Mvvm;
using Prism.Navigation;
using Xamarin.Forms;

namespace Prism.Services.Dialogs
{
    public interface IDialogParameters : Common.IParameters { }

    public class DialogParameters : Common.ParametersBase, IDialogParameters
    {
        public DialogParameters() { }
        public DialogParameters(string query) : base(query) { }
    }

    public interface IDialogResult
    {
        Exception Exception { get; }
        IDialogParameters Parameters { get; }
    }

    public class DialogResult : IDialogResult
    {
        public Exception Exception { get; set; }
        public IDialogParameters Parameters { get; set; } = new DialogParameters();
    }

    public interface IDialogAware
    {
        bool CanCloseDialog();
        void OnDialogClosed();
        void OnDialogOpened(IDialogParameters parameters);
        event Action<IDialogParameters> RequestClose;
    }

    public interface IDialogService
    {
        void ShowDialog(string name, IDialogParameters parameters, Action<IDialogResult> callback);
    }

    public static class DialogLayout
    {
        public static readonly BindableProperty RelativeWidthRequestProperty =
            BindableProperty.CreateAttached("RelativeWidthRequest", typeof(double?), typeof(DialogLayout), null);
        /// <summary>
        /// ShowDialog never reads this in this stub, so tapping the dark background does not close
        /// the dialog, as it does in Prism when this is true.
        /// </summary>
        public static readonly BindableProperty CloseOnBackgroundTappedProperty =
            BindableProperty.CreateAttached("CloseOnBackgroundTapped", typeof(bool?), typeof(DialogLayout), null);

        public static double? GetRelativeWidthRequest(BindableObject view) => (double?)view.GetValue(RelativeWidthRequestProperty);
        public static void SetRelativeWidthRequest(BindableObject view, double? value) => view.SetValue(RelativeWidthRequestProperty, value);
        public static bool? GetCloseOnBackgroundTapped(BindableObject view) => (bool?)view.GetValue(CloseOnBackgroundTappedProperty);
        public static void SetCloseOnBackgroundTapped(BindableObject view, bool? value) => view.SetValue(CloseOnBackgroundTappedProperty, value);
    }

    public class DialogService : IDialogService
    {
        internal static readonly Dictionary<string, Type> Registry = new Dictionary<string, Type>();
        readonly IContainerProvider _container;
        public DialogService(IContainerProvider container) => _container = container;

        public void ShowDialog(string name, IDialogParameters parameters, Action<IDialogResult> callback)
        {
            try
            {
                parameters ??= new DialogParameters();
                var type = Registry.TryGetValue(name, out var t) ? t : throw new KeyNotFoundException($"No dialog registered as '{name}'");
                var view = (View)_container.Resolve(type);
                if (ViewModelLocator.GetAutowireViewModel(view) == null) ViewModelLocator.SetAutowireViewModel(view, true);
                var dialog = view.BindingContext as IDialogAware ?? throw new InvalidOperationException($"The view model of '{name}' is not an IDialogAware");
                if (dialog is IAutoInitialize) AutoInitialize(dialog, parameters);

                var page = PageUtilities.CurrentPage() as ContentPage ?? throw new InvalidOperationException("There is no page to show the dialog on");
                var content = page.Content;
                var overlay = new Grid { BackgroundColor = Color.FromRgba(0, 0, 0, 0.4) };
                var layer = new Grid();

                Action<IDialogParameters> close = null;
                close = result =>
                {
                    if (!dialog.CanCloseDialog()) return;
                    dialog.RequestClose -= close;
                    layer.Children.Remove(overlay);
                    if (page.Content == layer)
                    {
                        layer.Children.Remove(content);
                        page.Content = content;
                    }
                    dialog.OnDialogClosed();
                    callback?.Invoke(new DialogResult { Parameters = result ?? new DialogParameters() });
                };
                dialog.RequestClose += close;
                dialog.OnDialogOpened(parameters);

                view.HorizontalOptions = view.VerticalOptions = LayoutOptions.Center;
                if (DialogLayout.GetRelativeWidthRequest(view) is double relative && page.Width > 0) view.WidthRequest = page.Width * relative;
                overlay.Children.Add(view);
                page.Content = null;
                if (content != null) layer.Children.Add(content);
                layer.Children.Add(overlay);
                page.Content = layer;
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine($"ShowDialog(\"{name}\") failed: {ex}");
                callback?.Invoke(new DialogResult { Exception = ex });
            }
        }

        // Public settable properties take the parameter of the same name (case-insensitive).
        static void AutoInitialize(object viewModel, IDialogParameters parameters)
        {
            foreach (var kv in parameters)
            {
                var prop = viewModel.GetType().GetProperty(kv.Key, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                if (prop?.SetMethod?.IsPublic != true) continue;
                var type = Nullable.GetUnderlyingType(prop.PropertyType) ?? prop.PropertyType;
                var value = kv.Value == null || type.IsInstanceOfType(kv.Value) ? kv.Value
                    : type.IsEnum ? Enum.Parse(type, kv.Value.ToString(), true) : Convert.ChangeType(kv.Value, type);
                if (value != null || !prop.PropertyType.IsValueType || Nullable.GetUnderlyingType(prop.PropertyType) != null)
                    prop.SetValue(viewModel, value);
            }
        }
    }
}
