// Stand-in for Prism 7.2's page navigation (Prism.Forms): INavigationService and its extensions, the
// lifecycle interfaces, and PageNavigationService, which builds pages from a URI and shows them.
using Prism.AppModel;
using Prism.Ioc;
using Prism.Mvvm;
using Xamarin.Forms;

namespace Prism.Navigation
{
    public interface IInitialize { void Initialize(INavigationParameters parameters); }

    public interface INavigatedAware
    {
        void OnNavigatedFrom(INavigationParameters parameters);
        void OnNavigatedTo(INavigationParameters parameters);
    }

    public interface INavigationResult
    {
        bool Success { get; }
        Exception Exception { get; }
    }

    public class NavigationResult : INavigationResult
    {
        public bool Success { get; set; }
        public Exception Exception { get; set; }
    }

    public interface INavigationService
    {
        Task<INavigationResult> GoBackAsync();
        Task<INavigationResult> GoBackAsync(INavigationParameters parameters);
        Task<INavigationResult> NavigateAsync(string name);
        Task<INavigationResult> NavigateAsync(string name, INavigationParameters parameters);
    }

    public interface IPlatformNavigationService : INavigationService
    {
        Task<INavigationResult> GoBackAsync(INavigationParameters parameters, bool? useModalNavigation, bool animated);
        Task<INavigationResult> NavigateAsync(string name, INavigationParameters parameters, bool? useModalNavigation, bool animated);
    }

    public static class INavigationServiceExtensions
    {
        public static Task<INavigationResult> GoBackAsync(this INavigationService navigationService, INavigationParameters parameters = null,
            bool? useModalNavigation = null, bool animated = true) =>
            ((IPlatformNavigationService)navigationService).GoBackAsync(parameters, useModalNavigation, animated);

        public static Task<INavigationResult> NavigateAsync(this INavigationService navigationService, string name, INavigationParameters parameters = null,
            bool? useModalNavigation = null, bool animated = true) =>
            ((IPlatformNavigationService)navigationService).NavigateAsync(name, parameters, useModalNavigation, animated);

        public static Task<INavigationResult> NavigateAsync(this INavigationService navigationService, string name, params (string Key, object Value)[] parameters)
        {
            var p = new NavigationParameters();
            foreach (var (key, value) in parameters) p.Add(key, value);
            return navigationService.NavigateAsync(name, p);
        }
    }

    static class PageNavigationRegistry
    {
        static readonly Dictionary<string, Type> Pages = new Dictionary<string, Type>();
        public static void Register(string name, Type type) => Pages[name] = type;
        public static Type GetPageType(string name) => Pages.TryGetValue(name, out var t) ? t : null;
    }

    // A navigation service bound to the page whose view model received it (Page is null for the app's own).
    public class PageNavigationService : IPlatformNavigationService
    {
        readonly IContainerProvider _container;
        public PageNavigationService(IContainerProvider container) => _container = container;
        public Page Page { get; set; }

        public Task<INavigationResult> GoBackAsync() => GoBackAsync(null, null, true);
        public Task<INavigationResult> GoBackAsync(INavigationParameters parameters) => GoBackAsync(parameters, null, true);
        public Task<INavigationResult> NavigateAsync(string name) => NavigateAsync(name, null, null, true);
        public Task<INavigationResult> NavigateAsync(string name, INavigationParameters parameters) => NavigateAsync(name, parameters, null, true);

        /// <summary>
        /// Unlike Prism, this adds no navigation-mode entry to the parameters, and it does not ask
        /// IConfirmNavigation before popping. It also makes no IDestructible.Destroy call on the
        /// popped page or its view model.
        /// </summary>
        public async Task<INavigationResult> GoBackAsync(INavigationParameters parameters, bool? useModalNavigation, bool animated)
        {
            try
            {
                parameters ??= new NavigationParameters();
                var page = Page ?? PageUtilities.CurrentPage() ?? throw new InvalidOperationException("There is no page to go back from");
                var navPage = page.Parent as NavigationPage;
                var modal = useModalNavigation ?? (navPage == null || navPage.CurrentPage == navPage.RootPage);
                if (modal)
                {
                    var nav = Application.Current.MainPage.Navigation;
                    if (nav.ModalStack.Count == 0) throw new InvalidOperationException("There is no modal page to close");
                    await nav.PopModalAsync(animated);
                }
                else
                {
                    if (navPage == null || navPage.CurrentPage == navPage.RootPage) throw new InvalidOperationException("There is no page to go back to");
                    await navPage.PopAsync(animated);
                }
                PageUtilities.Invoke<INavigatedAware>(PageUtilities.Path(page), a => a.OnNavigatedFrom(parameters));
                PageUtilities.Invoke<INavigatedAware>(PageUtilities.Path(PageUtilities.TopPage()), a => a.OnNavigatedTo(parameters));
                return new NavigationResult { Success = true };
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine($"GoBackAsync failed: {ex}");
                return new NavigationResult { Exception = ex };
            }
        }

        // "/A/B" replaces MainPage; "A" is pushed from this service's page; "?k=v" adds to the parameters;
        // a NavigationPage segment takes the next segment as its root; TabbedPage takes selectedTab=Name.
        public async Task<INavigationResult> NavigateAsync(string name, INavigationParameters parameters, bool? useModalNavigation, bool animated)
        {
            try
            {
                var segments = name.Split('/', StringSplitOptions.RemoveEmptyEntries).ToList();
                if (segments.Count == 0) throw new ArgumentException("Empty navigation URI", nameof(name));
                var from = PageUtilities.CurrentPage();
                var first = Segment(segments[0], parameters);
                var type = PageNavigationRegistry.GetPageType(first.Name) ?? throw new KeyNotFoundException($"No page registered for navigation as '{first.Name}'");
                var rest = segments.Skip(1);
                Page root = null;
                INavigationParameters rootParameters = null;
                if (typeof(NavigationPage).IsAssignableFrom(type) && segments.Count > 1)
                {
                    var r = Segment(segments[1], parameters);
                    (root, rootParameters) = (CreatePage(r.Name, r.Parameters), r.Parameters);
                    rest = rest.Skip(1);
                }
                var page = CreatePage(first.Name, first.Parameters, root);

                PageUtilities.Invoke<IInitialize>(PageUtilities.Family(page), a => a.Initialize(first.Parameters));
                if (root != null) PageUtilities.Invoke<IInitialize>(PageUtilities.Family(root), a => a.Initialize(rootParameters));

                if (name.StartsWith("/"))
                {
                    var app = Application.Current;
                    var oldMain = app.MainPage;
                    while (oldMain != null && oldMain.Navigation.ModalStack.Count > 0) await oldMain.Navigation.PopModalAsync(false);
                    app.MainPage = page;
                }
                else
                {
                    var host = Page ?? from ?? throw new InvalidOperationException("There is no page to navigate from");
                    var navPage = host.Parent as NavigationPage;
                    if (useModalNavigation ?? navPage == null) await Application.Current.MainPage.Navigation.PushModalAsync(page, animated);
                    else await navPage.PushAsync(page, animated);
                }
                if (from != null) PageUtilities.Invoke<INavigatedAware>(PageUtilities.Path(from), a => a.OnNavigatedFrom(first.Parameters));
                PageUtilities.Invoke<INavigatedAware>(PageUtilities.Path(page), a => a.OnNavigatedTo(rootParameters ?? first.Parameters));

                // Further segments are pushed from the page just shown.
                if (rest.Any())
                {
                    var next = new PageNavigationService(_container) { Page = PageUtilities.Path(page).Last() };
                    return await next.NavigateAsync(string.Join("/", rest), parameters, null, animated);
                }
                return new NavigationResult { Success = true };
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine($"NavigateAsync(\"{name}\") failed: {ex}");
                return new NavigationResult { Exception = ex };
            }
        }

        // A segment's parameters: its own query, then the ones passed in.
        static (string Name, INavigationParameters Parameters) Segment(string segment, INavigationParameters parameters)
        {
            var q = segment.IndexOf('?');
            var p = new NavigationParameters(q < 0 ? null : segment.Substring(q + 1));
            foreach (var kv in parameters ?? new NavigationParameters()) if (!p.ContainsKey(kv.Key)) p.Add(kv.Key, kv.Value);
            return (q < 0 ? segment : segment.Substring(0, q), p);
        }

        Page CreatePage(string name, INavigationParameters parameters, Page root = null)
        {
            var type = PageNavigationRegistry.GetPageType(name) ?? throw new KeyNotFoundException($"No page registered for navigation as '{name}'");
            var page = (Page)(root == null ? _container.Resolve(type) : _container.Resolve(type, (typeof(Page), root)));
            PageUtilities.Prepare(page);
            // Tabs can only be selected here; Prism's createTab parameter, which adds tabs to a
            // TabbedPage, is not handled.
            if (page is TabbedPage tabbed && parameters.GetValue<string>("selectedTab") is string tab)
            {
                var tabType = PageNavigationRegistry.GetPageType(tab);
                var child = tabbed.Children.FirstOrDefault(c => (c is NavigationPage n ? n.RootPage : c) is Page p
                    && (tabType != null ? p.GetType() == tabType : p.GetType().Name == tab));
                if (child != null) tabbed.CurrentPage = child;
            }
            return page;
        }
    }

    static class PageUtilities
    {
        static readonly System.Runtime.CompilerServices.ConditionalWeakTable<Page, object> Hooked =
            new System.Runtime.CompilerServices.ConditionalWeakTable<Page, object>();

        // Autowires the view model and hooks IPageLifecycleAware, for the page and the pages it holds.
        public static void Prepare(Page page)
        {
            if (ViewModelLocator.GetAutowireViewModel(page) == null) ViewModelLocator.SetAutowireViewModel(page, true);
            if (!Hooked.TryGetValue(page, out _))
            {
                Hooked.Add(page, null);
                page.Appearing += (s, e) => Invoke<IPageLifecycleAware>(new[] { page }, a => a.OnAppearing());
                page.Disappearing += (s, e) => Invoke<IPageLifecycleAware>(new[] { page }, a => a.OnDisappearing());
            }
            if (page is TabbedPage tabbed) foreach (var child in tabbed.Children) Prepare(child);
            if (page is NavigationPage nav && nav.RootPage != null) Prepare(nav.RootPage);
        }

        public static void Invoke<T>(IEnumerable<Page> pages, Action<T> action) where T : class
        {
            foreach (var page in pages.ToList())
            {
                if (page is T view) action(view);
                if (page.BindingContext is T vm && !ReferenceEquals(vm, page)) action(vm);
            }
        }

        // The page and the pages shown inside it (NavigationPage / TabbedPage CurrentPage).
        public static IEnumerable<Page> Path(Page page)
        {
            for (var p = page; p != null; p = p is NavigationPage n ? n.CurrentPage : p is TabbedPage t ? t.CurrentPage : null)
                yield return p;
        }

        // The page plus every tab and every tab's root page (what Initialize reaches).
        public static IEnumerable<Page> Family(Page page)
        {
            yield return page;
            if (page is TabbedPage tabbed)
                foreach (var child in tabbed.Children)
                {
                    yield return child;
                    if (child is NavigationPage n && n.RootPage != null) yield return n.RootPage;
                }
        }

        // MainPage or the top modal page.
        public static Page TopPage()
        {
            var main = Application.Current?.MainPage;
            return main?.Navigation.ModalStack.LastOrDefault() ?? main;
        }

        public static Page CurrentPage() => TopPage() is Page top ? Path(top).Last() : null;
    }
}
