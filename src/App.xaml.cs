/*
 * Sets up the app's startup and lifecycle. OnInitialized applies the installed UI culture, locks
 * portrait orientation, loads the white-label config, then opens the maintenance, introduction or
 * login page. OnStart and OnResume ask the server whether maintenance is in progress and store the
 * answer in the static AppStatus. A healthy status leads to a store version check, and a
 * maintenance status leads to BlockApplication.
 */
using System;
using System.Globalization;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Newtonsoft.Json;
using Plugin.DeviceOrientation;
using Plugin.DeviceOrientation.Abstractions;
using Plugin.LatestVersion;
using Prism;
using Prism.Ioc;
using Prism.Unity;
using Refit;
using TelreRen.Contracts.Data;
using TelreRen.Contracts.General;
using TelreRen.Helpers;
using TelreRen.Helpers.Enums;
using TelreRen.Resources.Resx;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace TelreRen
{
    public partial class App : PrismApplication
    {
        /// <summary>
        /// Set only inside GetApplicationStatus, whose finally block turns it into AppStatus.
        /// </summary>
        private bool appBlocked;

        /// <summary>
        /// Static and shared by the lifecycle handlers. OnInitialized and OnResume read it before
        /// any new query, so an earlier maintenance answer blocks the app at once.
        /// </summary>
        public static ApplicationStatus AppStatus { get; set; }
        /// <summary>
        /// BlockApplication cancels this so a running fingerprint prompt stops before the
        /// maintenance page opens. A null value is tolerated.
        /// </summary>
        public static CancellationTokenSource FingerPrintCancellationTokenSource { get; set; }

        public App(IPlatformInitializer initializer = null) : base(initializer)
        {
        }

        protected override void OnInitialized()
        {
            // Makes resource lookups follow the device's installed language rather than the
            // thread's current culture.
            Thread.CurrentThread.CurrentUICulture = CultureInfo.InstalledUICulture;
            CrossDeviceOrientation.Current.LockOrientation(DeviceOrientations.Portrait);
            VersionTracking.Track();

            InitializeComponent();

            WhiteLabelingConfig.Instance.Init();

            // The maintenance check comes before first-run and login routing, and the return stops
            // a second navigation.
            if (AppStatus == ApplicationStatus.AppMaintenanceInProgress)
            {
                BlockApplication();
                return;
            }

            if (Container.Resolve<ISettings>().IsFirstTimeUsingApp)
            {
                NavigationService.NavigateAsync("/IntroductionPage");
                return;
            }

            NavigationService.NavigateAsync("/NavigationPage/LoginPage");
        }

        /// <summary>
        /// Any exception from the question service is reported to crash tracking and swallowed, so
        /// no error reaches the caller.
        /// </summary>
        private void GetQuestions()
        {
            try
            {
                Container.Resolve<IQuestionService>().GetQuestions();
            }
            catch (NullReferenceException nfe)
            {
                Crashes.TrackError(nfe);
            }
            catch (HttpRequestException hre)
            {
                Crashes.TrackError(hre);
            }
            catch (ApiException api)
            {
                Crashes.TrackError(api);
            }
            catch (JsonException json)
            {
                Crashes.TrackError(json);
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }
        }

        protected override async void OnStart()
        {
            base.OnStart();

            // Uses the App Center key from the white-label config that OnInitialized loaded.
            AppCenter.Start(WhiteLabelingConfig.Instance.AppCenter, typeof(Analytics), typeof(Crashes));

            // Awaited so the branches below act on a fresh status.
            await GetApplicationStatus();

            if (AppStatus == ApplicationStatus.HealthyApiEnvironment)
            {
                CheckAppVersion();
            }
            else if (AppStatus == ApplicationStatus.AppMaintenanceInProgress)
            {
                BlockApplication();
            }
        }

        protected override async void OnResume()
        {
            base.OnResume();

            Thread.CurrentThread.CurrentUICulture = CultureInfo.InstalledUICulture;

            // Once maintenance is known, resuming never queries the server again, and the user
            // stays on the maintenance page.
            if (AppStatus == ApplicationStatus.AppMaintenanceInProgress)
            {
                BlockApplication();
                return;
            }

            await GetApplicationStatus();

            if (AppStatus == ApplicationStatus.HealthyApiEnvironment)
            {
                CheckAppVersion();   
            }
            else if (AppStatus == ApplicationStatus.AppMaintenanceInProgress)
            {
                BlockApplication();
            }
        }

        /// <summary>
        /// Declared async void with every exception caught inside, so callers cannot wait on it and
        /// are never disrupted by it.
        /// </summary>
        private async void CheckAppVersion()
        {
            try
            {
                var isLatest = await CrossLatestVersion.Current.IsUsingLatestVersion();

                if (isLatest == false)
                {
                    await Current.MainPage.DisplayAlert(GeneralMessagesResource.NewVersionTitle,
                        GeneralMessagesResource.NewVersionDescription, GeneralMessagesResource.NewVersionButton);

                    // Runs only after the user dismisses the alert, and the user gets no way to
                    // skip the update.
                    await CrossLatestVersion.Current.OpenAppInStore();
                }
            }
            catch (HttpRequestException hre)
            {
                Crashes.TrackError(hre);
            }
            catch (System.IO.IOException)
            {
                // Continue if the server is not reachable
            }
            catch (Exception)
            {
                // Continue and don't break the user, is not a essential process
            }
        }

        /// <summary>
        /// Any failure, including a timeout that surfaces as TaskCanceledException, leaves
        /// appBlocked false, so an unreachable server counts as healthy. The finally block then
        /// maps true to AppMaintenanceInProgress and false to HealthyApiEnvironment.
        /// </summary>
        private async Task GetApplicationStatus()
        {
            try
            {
                var appGeneralService = Container.Resolve<IAppGeneralService>();
                // The awaited response carries the maintenance flag in its own Result property.
                appBlocked = (await appGeneralService.GetIsAppMaintenanceInProgress()).Result;
            }
            catch (WebException)
            {
                appBlocked = false;
            }
            catch (ApiException)
            {
                appBlocked = false;
            }
            catch (HttpRequestException)
            {
                appBlocked = false;
            }
            catch (TaskCanceledException)
            {
                appBlocked = false;
            }
            catch (Exception)
            {
                appBlocked = false;
            }
            finally
            {
                AppStatus = appBlocked
                    ? ApplicationStatus.AppMaintenanceInProgress
                    : ApplicationStatus.HealthyApiEnvironment;
            }
        }

        private void BlockApplication()
        {
            try
            {
                FingerPrintCancellationTokenSource?.Cancel();

                // Posted to the main thread so navigation happens on the UI thread whatever thread
                // the caller is on. Any failure here is ignored.
                Device.BeginInvokeOnMainThread(
                    () => { NavigationService.NavigateAsync("/NavigationPage/MaintenancePage"); });
            }
            catch (Exception)
            {
                // ignored
            }
        }
    }
}
