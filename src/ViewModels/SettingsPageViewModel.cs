/*
 * Backs the settings screen with a fingerprint toggle that reads and writes the shared ISettings
 * store, a version label built from a resource string and Xamarin.Essentials version tracking, and
 * commands that navigate, compose support or feedback emails, or open store, privacy and social
 * links. Commands record named analytics events through the base class's service around their
 * actions. The constructor subscribes to the session service's expiry event, whose handler clears
 * saved credentials. Logging out detaches that handler, clears settings and resets navigation to
 * the login page with a flag marking where the logout came from.
 */
using System;
using System.Collections.Generic;
using Acr.UserDialogs;
using Prism.Commands;
using Prism.Navigation;
using TelreRen.Contracts.Data;
using TelreRen.Contracts.General;
using TelreRen.Helpers;
using TelreRen.Resources.Resx;
using Xamarin.Essentials;

namespace TelreRen.ViewModels
{
    public class SettingsPageViewModel : BaseViewModel
    {
        private IResourceManagerHelper _resourceManagerHelper;
        private ISessionService _sessionService;

        /// <summary>
        /// The toggle, credential clearing and logout all go through this store, so the view model
        /// keeps no copy of those values.
        /// </summary>
        private ISettings _settings;

        public SettingsPageViewModel(INavigationService navigationService,
                                     IResourceManagerHelper resourceManagerHelper,
                                     IUserDialogs userDialogs,
                                     ICachingService cachingService,
                                     IAnalyticsService analyticsService,
                                     ISessionService sessionService,
                                     ISettings settings)
            : base(navigationService, userDialogs, cachingService, analyticsService)
        {
            _resourceManagerHelper = resourceManagerHelper;
            _sessionService = sessionService;
            _settings = settings;
            // The handler stays attached until LogOutCommand removes it, and that command is the
            // only place in this class that unsubscribes.
            _sessionService.OnSessionExpired += HandleSessionExpired;
        }

        /// <summary>
        /// Runs when the session service reports expiry. It wipes stored login credentials and logs
        /// the same "logout" event name the logout command uses, but does not navigate anywhere
        /// itself.
        /// </summary>
        private async void HandleSessionExpired(object sender, EventArgs e)
        {
            _settings.CleanLoginCredentials();
            _analyticsService.LogEvent("logout");
        }

        public bool IsTouchIdEnabled
        {
            get
            {
                return _settings.UseFigerPrint;
            }
            set
            {
                // The guard avoids rewriting the setting and skips the change notification when
                // the binding pushes back the value it already shows.
                if (_settings.UseFigerPrint != value)
                {
                    _settings.UseFigerPrint = value;
                    RaisePropertyChanged(() => IsTouchIdEnabled);
                }
            }
        }

        public string AppVersion
        {
            get
            {
                // Concatenates as name, colon, version and build in parentheses. For example, a
                // resource value "App" with version "2.1" and build "45" gives "App: 2.1 (45)".
                return _resourceManagerHelper.GetValue("AppName") + ": " + VersionTracking.CurrentVersion + " (" + VersionTracking.CurrentBuild + ")";
            }
        }

        /// <summary>
        /// Each command property is expression-bodied, so every read builds a new DelegateCommand,
        /// and none has a CanExecute check. Here the event is logged only after the navigation task
        /// completes.
        /// </summary>
        public DelegateCommand OnChangePasswordCommand => new DelegateCommand(async () => {
            await _navigationService.NavigateAsync("ChangePasswordPage");
            _analyticsService.LogEvent("update_password");
        });

        public DelegateCommand OnChangeSecurityQuestionCommand => new DelegateCommand(async () => {
            await _navigationService.NavigateAsync("ChangeSecurityQuestionPage");
            _analyticsService.LogEvent("update_answers");
        });

        public DelegateCommand LogOutCommand => new DelegateCommand(async () => {
            _analyticsService.LogEvent("logout");
            // Detached first, so after this logout an expiry event from the session service no
            // longer reaches this view model.
            _sessionService.OnSessionExpired -= HandleSessionExpired;
            var parameters = new NavigationParameters();
            parameters.Add("LogoutFromSetting", true);
            // Cleared before navigating (with the token, so the session's calls stop) so the login
            // page already sees the logged-out state along with the "LogoutFromSetting" flag.
            _settings.Logout();
            // The leading slash makes this an absolute Prism navigation that replaces the stack
            // with a new NavigationPage rooted at LoginPage, so Back cannot return to settings.
            await _navigationService.NavigateAsync("/NavigationPage/LoginPage", parameters);
        });

        public DelegateCommand ContactSupportCommand => new DelegateCommand(async () => {
            // The address, subject and body all come from resource strings. The analytics event is
            // logged only if ComposeAsync returns without throwing, and both an unsupported
            // platform and any other exception end in the same alert.
            try
            {
                await Email.ComposeAsync(new EmailMessage
                {
                    Subject = _resourceManagerHelper.GetValue("ContactSupportEmailTitle"),
                    Body = _resourceManagerHelper.GetValue("ContactSupportEmailBody"),
                    To = new List<string> { _resourceManagerHelper.GetValue("ContactSupportEmail") }
                });
                _analyticsService.LogEvent("email_support");
            }
            catch (FeatureNotSupportedException)
            {
                await _userDialogs.AlertAsync(GeneralMessagesResource.UnableToSendEmail, "", GeneralMessagesResource.Ok);
            }
            catch (Exception)
            {
                await _userDialogs.AlertAsync(GeneralMessagesResource.UnableToSendEmail, "", GeneralMessagesResource.Ok);
            }

        });

        /// <summary>
        /// Same flow as ContactSupportCommand, using the feedback resource keys and event name.
        /// </summary>
        public DelegateCommand SendFeedbackCommand => new DelegateCommand(async () => {
            try
            {
                await Email.ComposeAsync(new EmailMessage
                {
                    Subject = _resourceManagerHelper.GetValue("SendFeedbackEmailTitle"),
                    Body = _resourceManagerHelper.GetValue("SendFeedbackEmailBody"),
                    To = new List<string> { _resourceManagerHelper.GetValue("SendFeedbackEmail") }
                });
                _analyticsService.LogEvent("email_feedback");
            }
            catch (FeatureNotSupportedException)
            {
                await _userDialogs.AlertAsync(GeneralMessagesResource.UnableToSendEmail, "", GeneralMessagesResource.Ok);
            }
            catch (Exception)
            {
                await _userDialogs.AlertAsync(GeneralMessagesResource.UnableToSendEmail, "", GeneralMessagesResource.Ok);
            }
        });

        public DelegateCommand RateAppCommand => new DelegateCommand(async () => {
            // Only iOS gets the App Store page, while Android and every other platform fall
            // through to the Play Store link. The event is logged before the launcher call in both
            // branches, so it is recorded even if opening fails.
            if (DeviceInfo.Platform == DevicePlatform.iOS)
            {
                _analyticsService.LogEvent("rate_app");
                await Launcher.OpenAsync("https://apps.apple.com/us/app/example-member-app/id1000000000#see-all/reviews");
            }
            else
            {
                _analyticsService.LogEvent("rate_app");
                await Launcher.OpenAsync("https://play.google.com/store/apps/details?id=com.example.memberapp");
            }
        });

        public DelegateCommand OpenPrivacyPolicyCommand => new DelegateCommand(async () => {
            _analyticsService.LogEvent("privacy_policy");
            // Unlike the social links, this URL comes from GeneralMessagesResource rather than the
            // resource manager helper.
            await Launcher.OpenAsync(GeneralMessagesResource.PrivacyPolicyUrl);
        });

        public DelegateCommand OpenTermsAndConditionCommand => new DelegateCommand(async () => {
            _analyticsService.LogEvent("terms_and_conditions");
            await _navigationService.NavigateAsync("TermsAndConditionPage");
        });

        /// <summary>
        /// The parameter arrives as object from the view. Anything not boxed as SocialTypeEnum, or
        /// an enum value outside these four cases, makes the command do nothing. Each case logs its
        /// event, then opens the URL stored under the matching resource key, including the
        /// "YoutobeUrl" key.
        /// </summary>
        public DelegateCommand<object> OpenSocialCommand => new DelegateCommand<object>(async (param) => {
            if (param is SocialTypeEnum)
            {
                switch ((SocialTypeEnum)param)
                {
                    case SocialTypeEnum.Facebook:
                        _analyticsService.LogEvent("facebook");
                        await Launcher.OpenAsync(_resourceManagerHelper.GetValue("FacebookUrl"));
                        break;
                    case SocialTypeEnum.Linkedin:
                        _analyticsService.LogEvent("linkedin");
                        await Launcher.OpenAsync(_resourceManagerHelper.GetValue("LinkedinUrl"));
                        break;
                    case SocialTypeEnum.Twitter:
                        _analyticsService.LogEvent("twitter");
                        await Launcher.OpenAsync(_resourceManagerHelper.GetValue("TwitterUrl"));
                        break;
                    case SocialTypeEnum.Youtobe:
                        _analyticsService.LogEvent("youtube");
                        await Launcher.OpenAsync(_resourceManagerHelper.GetValue("YoutobeUrl"));
                        break;
                }
            }
        });

        public override void OnAppearing()
        {
            base.OnAppearing();
            // The screen name is set after the base handler runs, on every appearance rather than
            // once.
            _analyticsService.SetScreenName("Settings");
        }
    }
}
