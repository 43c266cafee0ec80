/*
 * Base class for the app's view models: it raises property-change notifications, tracks a shared
 * IsBusy flag, and runs service calls through RunSafe. RunSafe checks connectivity first; when
 * offline it serves unexpired cached data for a caching key, otherwise it alerts the user. When
 * online it shows a loading dialog, awaits the call, and logs any exception to App Center instead
 * of rethrowing it. Prism calls the empty virtual navigation and lifecycle hooks, which subclasses
 * override.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Newtonsoft.Json;
using Prism.AppModel;
using Prism.Navigation;
using PropertyChanged;
using TelreRen.Contracts.Data;
using TelreRen.Contracts.General;
using TelreRen.Resources.Resx;
using TelreRen.Services.Data;
using Xamarin.Essentials;

namespace TelreRen.ViewModels
{
public abstract class BaseViewModel : INotifyPropertyChanged, IInitialize, INavigatedAware, IPageLifecycleAware
{
    #region Injectables
    protected INavigationService _navigationService { get; set; }
    protected IUserDialogs _userDialogs { get; set; }
    protected ICachingService _cachingService { get; set; }
    protected IAnalyticsService _analyticsService { get; set; }
    #endregion

    #region Properties

    public bool IsBusy { get; set; }
    public bool HasInternet { get; set; }
    public string Title { get; set; }
    #endregion

    #region Events
    public event PropertyChangedEventHandler PropertyChanged;
    #endregion
    
    #region Constructor
    public BaseViewModel(INavigationService navigationService, 
        IUserDialogs userDialogs,
        ICachingService cachingService,
        IAnalyticsService analyticsService)
    {
        _navigationService  = navigationService;
        _userDialogs        = userDialogs;
        _cachingService     = cachingService;
        _analyticsService   = analyticsService;
        
        // Connectivity.ConnectivityChanged is a static event, so it holds a reference to this
        // instance for as long as the handler stays subscribed.
        Connectivity.ConnectivityChanged += OnConnectivityChanged;
    }
    #endregion

    #region Methods
    /// <summary>
    /// Fody weaves auto-property setters to call this; explicit callers pass the name or let the
    /// compiler supply it.
    /// </summary>
    protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    protected void RaisePropertyChanged([CallerMemberName] string propertyName = null) => OnPropertyChanged(propertyName);

    /// <summary>
    /// Takes the member name from a lambda such as () =&gt; Title, which raises "Title". A body
    /// that is not a member access, such as a method call, makes the cast throw
    /// InvalidCastException.
    /// </summary>
    protected void RaisePropertyChanged<T>(Expression<Func<T>> property) => OnPropertyChanged(((MemberExpression)property.Body).Member.Name);

    /// <summary>
    /// Returns false and raises nothing when the value is unchanged.
    /// </summary>
    protected bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
    {
        // The default comparer handles null on both sides. Storing 3 over 3 returns false with no
        // event; storing 4 over 3 assigns, raises the event and returns true.
        if (EqualityComparer<T>.Default.Equals(storage, value))
            return false;

        storage = value;
        OnPropertyChanged(propertyName);
        return true;
    }

    private void OnConnectivityChanged(object sender, ConnectivityChangedEventArgs e)
    {
        var access = e.NetworkAccess;
    }
    protected async Task<bool> CheckInternet()
    {
        // Only full Internet access counts; Local, ConstrainedInternet, None and Unknown all show
        // the alert and return false.
        if(Connectivity.NetworkAccess == NetworkAccess.Internet) 
            return true;
            
        await _userDialogs.AlertAsync(GeneralMessagesResource.InternetConnectionError,
            GeneralMessagesResource.InternetConnectionErrorTitle);
        
        return false;
    }
    /// <summary>
    /// The task is started by the caller before it is passed in, so this method only decides
    /// whether to await it. The result starts as Response&lt;T&gt;.Void(), which is returned
    /// whenever the call is skipped or throws.
    /// </summary>
    protected async Task<Response<T>> RunSafe<T>(Task<Response<T>> task, bool showLoading = true, string cachingKey = "")
    {
        var response = Response<T>.Void();

        try
        {   
            // Offline with a non-empty key: cached data that has not expired is returned wrapped
            // in Response<T>.Ok. The passed task is not awaited on any offline path.
            if(Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                if (!string.IsNullOrEmpty(cachingKey))
                {
                    if (!_cachingService.IsDataExpired(cachingKey))
                        return Response<T>.Ok(_cachingService.GetData<T>(cachingKey));
                }

                await _userDialogs.AlertAsync(GeneralMessagesResource.InternetConnectionError,
                    GeneralMessagesResource.InternetConnectionErrorTitle);
                // Reached when the key is empty or the cached entry has expired, so the caller
                // gets the Void response after the alert.
                return response;
            }

            if(showLoading)
                _userDialogs.ShowLoading(GeneralMessagesResource.Loading);

            IsBusy = true;
            // An exception thrown by the awaited task skips HideLoading below, so each catch block
            // hides the dialog itself.
            response =  await task;
            
            if(showLoading)
                _userDialogs.HideLoading();
            
            IsBusy = false;
        }
        //No internet connection
        catch (System.Net.Http.HttpRequestException httpEx)
        {
            if(showLoading)
                _userDialogs.HideLoading();
            IsBusy = false;
            Microsoft.AppCenter.Crashes.Crashes.TrackError(httpEx);
        }
        catch (Refit.ApiException apiEx)
        {
            if(showLoading)
                _userDialogs.HideLoading();
            IsBusy = false;
            Microsoft.AppCenter.Crashes.Crashes.TrackError(apiEx);
        }
        catch (JsonException jsonEx)
        {
            if(showLoading)
                _userDialogs.HideLoading();
            IsBusy = false;
            Microsoft.AppCenter.Crashes.Crashes.TrackError(jsonEx);
        }
        catch (TimeoutException tEx)
        {
            if(showLoading)
                _userDialogs.HideLoading();
            IsBusy = false;
            Microsoft.AppCenter.Crashes.Crashes.TrackError(tEx);
        }
        catch (Exception ex)
        {
            if(showLoading)
                _userDialogs.HideLoading();
            IsBusy = false;
            Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
        }
        
        // Reset again after both the success path and the catch paths. This covers the early
        // offline returns too, where IsBusy was never set to true.
        IsBusy = false;
        return response;
    }
    /// <summary>
    /// Same flow as the Response&lt;T&gt; overload, but it works with raw values. A skipped or
    /// failed call yields default(T), which is null for reference types and zero or false for value
    /// types. Cached data is returned as it is, without any wrapper.
    /// </summary>
    protected async Task<T> RunSafe<T>(Task<T> task, bool showLoading = true, string cachingKey = "")
    {
        var response = default(T);

        try
        {
            // Offline callers get cached data only if they pass a key and the cache entry for that
            // key has not expired.
            if(Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                if (!string.IsNullOrEmpty(cachingKey))
                {
                    if (!_cachingService.IsDataExpired(cachingKey))
                        return _cachingService.GetData<T>(cachingKey);
                }
                
                await _userDialogs.AlertAsync(GeneralMessagesResource.InternetConnectionError,
                    GeneralMessagesResource.InternetConnectionErrorTitle);
                // Returns default(T), so a caller cannot tell an offline failure apart from a
                // successful call that returned the default value.
                return response;
            }

            if(showLoading)
                _userDialogs.ShowLoading(GeneralMessagesResource.Loading);

            IsBusy = true;
            // Awaiting here is what surfaces the task's exceptions to the catch blocks below. On
            // success, the value is returned after the loading dialog is hidden.
            response =  await task;
            
            if(showLoading)
                _userDialogs.HideLoading();
            
            IsBusy = false;
        }
        //No internet connection
        catch (System.Net.Http.HttpRequestException httpEx)
        {
            if(showLoading)
                _userDialogs.HideLoading();
            IsBusy = false;
            Microsoft.AppCenter.Crashes.Crashes.TrackError(httpEx);
        }
        catch (Refit.ApiException apiEx)
        {
            if(showLoading)
                _userDialogs.HideLoading();
            IsBusy = false;
            Microsoft.AppCenter.Crashes.Crashes.TrackError(apiEx);
        }
        catch (JsonException jsonEx)
        {
            if(showLoading)
                _userDialogs.HideLoading();
            IsBusy = false;
            Microsoft.AppCenter.Crashes.Crashes.TrackError(jsonEx);
        }
        catch (TimeoutException tEx)
        {
            if(showLoading)
                _userDialogs.HideLoading();
            IsBusy = false;
            Microsoft.AppCenter.Crashes.Crashes.TrackError(tEx);
        }
        catch (Exception ex)
        {
            if(showLoading)
                _userDialogs.HideLoading();
            IsBusy = false;
            Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
        }
        
        // Covers the early offline returns and guarantees that IsBusy is false whenever this
        // method returns.
        IsBusy = false;
        return response;
    }
    #endregion

    #region Navigation Service Callbacks
    /// <summary>
    /// Implement Prism's IInitialize.Initialize - Triggers on NavigationService.Navigate
    /// </summary>
    /// <param name="parameters"></param>
    public virtual void Initialize(INavigationParameters parameters)
    {
    }

    /// <summary>
    /// Implement Prism's INavigatedAware.OnNavigatedFrom - Triggers on navigation instance
    /// </summary>
    /// <param name="parameters"></param>
    public virtual void OnNavigatedFrom(INavigationParameters parameters)
    {
    }

    /// <summary>
    /// Implement Prism's INavigatedAware.OnNavigatedTo - Triggers after navigation is done
    /// </summary>
    /// <param name="parameters"></param>
    public virtual void OnNavigatedTo(INavigationParameters parameters)
    {
    }

    /// <summary>
    /// Implement Prism's IPageLifecycleAware.OnAppearing - Triggers right before the XAML's OnAppearing event
    /// </summary>
    public virtual void OnAppearing()
    {

    }

    /// <summary>
    /// Implement Prism's IPageLifecycleAware.OnDisappearing - Triggers right before the XAML's OnDisappearing event
    /// </summary>
    public virtual void OnDisappearing()
    {

    }
    #endregion
}
}
