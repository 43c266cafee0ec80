/*
 * Registers the app's services, navigable pages and one dialog with the Prism container so views
 * and view models can receive them through constructor injection. Platform-wide objects (dialogs,
 * fingerprint) go in as existing instances, and the resource helper is built once from the
 * white-labeling resource file. The other services are singletons that the container creates when
 * first resolved. Pages are registered under navigation keys, and only TePagaPage is explicitly
 * paired with a view model here.
 */
using Acr.UserDialogs;
using Plugin.Fingerprint;
using Plugin.Fingerprint.Abstractions;
using Prism.Ioc;
using TelreRen.Contracts.Data;
using TelreRen.Contracts.General;
using TelreRen.Helpers;
using TelreRen.Services.Data;
using TelreRen.Services.General;
using TelreRen.ViewModels;
using TelreRen.ViewModels.PopUps;
using TelreRen.Views;
using TelreRen.Views.PopUps;
using Xamarin.Essentials.Implementation;
using Xamarin.Essentials.Interfaces;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

[assembly: XamlCompilation(XamlCompilationOptions.Compile)]

namespace TelreRen
{
    public partial class App
    {
        /// <summary>
        /// Runs inside the base constructor, before OnInitialized; the platform initializer has
        /// already registered IFileService and IOrientationHandler.
        /// </summary>
        protected override void RegisterTypes(IContainerRegistry containerRegistry)
        {
            #region Services
            // UserDialogs.Instance and CrossFingerprint.Current are static accessors, so
            // registering them as instances makes every injection receive that same object instead
            // of one the container builds.
            containerRegistry.RegisterInstance<IUserDialogs>(UserDialogs.Instance);
            containerRegistry.RegisterInstance<IFingerprint>(CrossFingerprint.Current);
            // Xamarin.Essentials' own implementation sits behind its interface, so consumers
            // depend on IGeolocation and can be given a substitute.
            containerRegistry.RegisterSingleton<IGeolocation, GeolocationImplementation>();
            // The helper is constructed right here during registration, so
            // WhiteLabelingConfig.Instance and its AppResourceFile must already be usable when
            // RegisterTypes runs.
            containerRegistry.RegisterInstance<IResourceManagerHelper>(new ResourceManagerHelper(WhiteLabelingConfig.Instance.AppResourceFile));
            // One Refit client per API interface.
            containerRegistry.RegisterSingleton(typeof(IApiClient<>), typeof(ApiClient<>));
            // Each singleton below is created once, on first resolve, and shared by every
            // consumer. A constructor that asks for another interface from this list gets that
            // same shared instance, so these services should not keep per-page state.
            containerRegistry.RegisterSingleton<ISessionService, SessionService>();
            containerRegistry.RegisterSingleton<ICachingService, CachingService>();
            containerRegistry.RegisterSingleton<ISettings, Settings>();
            containerRegistry.RegisterSingleton<IAnalyticsService, AnalyticsService>();
            containerRegistry.RegisterSingleton<IAppGeneralService, AppGeneralService>();
            containerRegistry.RegisterSingleton<IAuthenticationService, AuthenticationService>();
            containerRegistry.RegisterSingleton<IAccountService, AccountService>();
            containerRegistry.RegisterSingleton<ICardService, CardService>();
            containerRegistry.RegisterSingleton<ICoverCertificationService, CoverCertificationService>();
            containerRegistry.RegisterSingleton<ICareExpandService, CareExpandService>();
            containerRegistry.RegisterSingleton<IConfigurationService, ConfigurationService>();
            containerRegistry.RegisterSingleton<IFavoritesService, FavoritesService>();
            containerRegistry.RegisterSingleton<IHospitalsService, HospitalsService>();
            containerRegistry.RegisterSingleton<IMedicalServiceHistoryService, MedicalServiceHistoryService>();
            containerRegistry.RegisterSingleton<IProviderDirectoryService, ProviderDirectoryService>();
            containerRegistry.RegisterSingleton<IQuestionService, QuestionService>();
            containerRegistry.RegisterSingleton<ITePagaService, TePagaService>();
            #endregion

            #region Navigation
            // With no key given, Prism uses the page's type name as its navigation key. For
            // example, LoginPage is reached by navigating to "LoginPage", so renaming a page class
            // changes the string that callers must use.
            containerRegistry.RegisterForNavigation<NavigationPage>();
            containerRegistry.RegisterForNavigation<ExtendedNavigationPage>();
            containerRegistry.RegisterForNavigation<IntroductionPage>();
            containerRegistry.RegisterForNavigation<LoginPage>();
            containerRegistry.RegisterForNavigation<MaintenancePage>();
            containerRegistry.RegisterForNavigation<SignUpPage>();
            containerRegistry.RegisterForNavigation<ForgotPasswordPage>();
            containerRegistry.RegisterForNavigation<TermsAndConditionPage>();
            containerRegistry.RegisterForNavigation<MainTabbedPage>();
            containerRegistry.RegisterForNavigation<HomePage>();
            containerRegistry.RegisterForNavigation<RecordPage>();
            containerRegistry.RegisterForNavigation<ProvidersPage>();
            containerRegistry.RegisterForNavigation<HospitalsPage>();
            containerRegistry.RegisterForNavigation<SettingsPage>();
            containerRegistry.RegisterForNavigation<ChangePasswordPage>();
            containerRegistry.RegisterForNavigation<ChangeSecurityQuestionPage>();
            containerRegistry.RegisterForNavigation<CardDetailPage>();
            // TePagaViewModel is bound to TePagaPage explicitly here, rather than found through
            // Prism's view-to-view-model naming convention as with the other pages.
            containerRegistry.RegisterForNavigation<TePagaPage, TePagaViewModel>();
            containerRegistry.RegisterForNavigation<FavoriteProvidersPage>();
            containerRegistry.RegisterForNavigation<CoverageCertificationPage>();
            containerRegistry.RegisterForNavigation<SelectListElementPage>();
            containerRegistry.RegisterForNavigation<ProvidersResultPage>();
            containerRegistry.RegisterForNavigation<ProviderDetailPage>();
            containerRegistry.RegisterForNavigation<HospitalsDetailPage>();
            containerRegistry.RegisterForNavigation<FullMapPage>();
            containerRegistry.RegisterForNavigation<RecordResultPage>();
            containerRegistry.RegisterForNavigation<ClaimDetailPage>();
            containerRegistry.RegisterForNavigation<MemberTotalPage>();
            containerRegistry.RegisterForNavigation<MoopPage>();
            // This makes the popup available to Prism's IDialogService under its type name,
            // "MessagePopUPView", with MessagePopUPViewModel as its view model. Because it is
            // registered as a dialog rather than for navigation, it cannot be reached by page
            // navigation.
            containerRegistry.RegisterDialog<MessagePopUPView, MessagePopUPViewModel>();
            #endregion
        }
    }
}
