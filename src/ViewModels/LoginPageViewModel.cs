/*
 * Drives the sign-in screen: it checks the two text fields, signs in through the authentication
 * service, and can sign in without typing by prompting for a fingerprint or face scan and reusing
 * stored credentials. OnAppearing starts the biometric check through ValidateFingerPrintCommand,
 * while LoginCommand handles a typed sign-in. Both paths end in OnLogin, which stores the session
 * in settings, asks the account service for a redirect value and resets navigation to the main
 * tabbed page. AuthenticationType is filled by the biometric check and is shared state: it decides
 * whether OnLogin prompts again and which wording the prompt uses. Initialize can mark the user as
 * signed out, which suppresses the automatic attempt.
 */
using Acr.UserDialogs;
using Plugin.Fingerprint.Abstractions;
using Prism.AppModel;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services.Dialogs;
using TelreRen.Contracts.Data;
using TelreRen.Contracts.General;
using TelreRen.Helpers;
using TelreRen.Helpers.Validators;
using TelreRen.Resources.Resx;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace TelreRen.ViewModels
{
    public class LoginPageViewModel : BaseViewModel, IPageLifecycleAware
    {
        #region Data Members
        private Plugin.Fingerprint.Abstractions.IFingerprint _fingerPrint;
        private IResourceManagerHelper _resourceManagerHelper;
        private IAuthenticationService _authenticationService;
        private TelreRen.Contracts.Data.ICareExpandService _careExpandService;
        private ISettings _settings;
        private IAccountService _accountService;

        private ValidatableObject<string> _userName = new ValidatableObject<string>();
        private ValidatableObject<string> _password = new ValidatableObject<string>();
        /// <summary>
        /// Stays None until ValidateFingerPrintCommand runs, and is also set back to None when the
        /// sensor reports unavailable; every biometric branch below tests it against None.
        /// </summary>
        private Plugin.Fingerprint.Abstractions.AuthenticationType _authenticationType;
        /// <summary>
        /// Defaults to true, so when a sensor is available a typed sign-in asks for a biometric
        /// scan unless the user clears it.
        /// </summary>
        private bool _rememberMe = true;
        /// <summary>
        /// Set only from Initialize; while true, OnAppearing skips the automatic biometric sign-in.
        /// </summary>
        private bool _logoutFromSetting = false;
        #endregion

        #region Public Facing Methods
        public ValidatableObject<string> UserName
        {
            get
            {
                return _userName;
            }
            set
            {
                if (Equals(UserName, value))
                {
                    return;
                }
                _userName = value;
                OnPropertyChanged(nameof(UserName));
            }
        }

        public ValidatableObject<string> Password
        {
            get
            {
                return _password;
            }
            set
            {
                if (Equals(Password, value))
                {
                    return;
                }
                _password = value;
                OnPropertyChanged(nameof(Password));
            }
        }

        public string LoginLogo
        {
            get
            {
                return WhiteLabelingConfig.Instance.LoginLogo;
            }
        }

        public string AppVersion
        {
            get
            {
                // Joins the resource name with version and build, e.g. version 2.1 build 45 gives
                // "<app name>: 2.1 (45)".
                return $"{_resourceManagerHelper.GetValue("AppName")}: {VersionTracking.CurrentVersion} ({VersionTracking.CurrentBuild})";
            }
        }

        public AuthenticationType AuthenticationType
        {
            get
            {
                return _authenticationType;
            }
            set
            {
                if (_authenticationType == value)
                {
                    return;
                }
                _authenticationType = value;
                OnPropertyChanged(nameof(AuthenticationType));
            }
        }


        public bool RememberMe
        {
            get
            {
                return _rememberMe;
            }
            set
            {
                if (_rememberMe == value)
                {
                    return;
                }
                _rememberMe = value;
                OnPropertyChanged(nameof(RememberMe));
            }
        }

        public bool UserSaved
        {
            get
            {
                // Read from settings each time and never raises a change notification, so bindings
                // see a new value only when they re-read it.
                return _settings.SaveUserName;
            }
        }

        public bool LogoutFromSetting
        {
            get
            {
                return _logoutFromSetting;
            }
            set
            {
                if (_logoutFromSetting == value)
                {
                    return;
                }
                _logoutFromSetting = value;
                OnPropertyChanged(nameof(LogoutFromSetting));
            }
        }
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="LoginPageViewModel"/> class.
        /// </summary>
        /// <param name="navigationService">The navigation service.</param>
        /// <param name="fingerPrint">The fingerPrint service.</param>
        /// <param name="userDialogs">The user dialogs</param>
        /// <param name="resourceManagerHelper">The resource manager helper.</param>
        /// <param name="settings">The settings</param>
        /// <param name="cachingService">The caching service</param>
        /// <param name="careExpandService">The careExpand service</param>
        /// <param name="accountService">The account service</param>
        public LoginPageViewModel(INavigationService navigationService,
            IFingerprint fingerPrint,
            IUserDialogs userDialogs,
            IResourceManagerHelper resourceManagerHelper,
            IAuthenticationService authenticationService,
            ISettings settings,
            ICachingService cachingService,
            IAnalyticsService analyticsService,
            ICareExpandService careExpandService,
            IAccountService accountService)
            : base(navigationService, userDialogs, cachingService, analyticsService)
        {
            _fingerPrint = fingerPrint;
            _resourceManagerHelper = resourceManagerHelper;
            _authenticationService = authenticationService;
            _careExpandService = careExpandService;
            _settings = settings;
            _accountService = accountService;
            // Runs once here; the method adds to the existing rule lists, so a second call would
            // add each rule again.
            AddValidationRules();
        }

        /// <summary>
        /// Adding validation rules for the requested fields
        /// </summary>
        public void AddValidationRules()
        {
            // One rule per field; the message set here is the one the rule carries when Validate
            // in LoginCommand fails.
            UserName.Validations.Add(new IsNotNullOrEmptyRule<string>
            {
                ValidationMessage = GeneralMessagesResource.UsernameRequired
            });

            Password.Validations.Add(new IsNotNullOrEmptyRule<string>
            {
                ValidationMessage = GeneralMessagesResource.PasswordRequired
            });
        }

        /// <summary>
        /// Each read of this property builds a new command. The command shows the masked stored
        /// name, learns which biometric kind the device has, and signs in with the stored username
        /// and password only when all of these hold: a sensor is available, the settings say the
        /// user is still signed in, biometric sign-in is enabled and the scan succeeds.
        /// </summary>
        public DelegateCommand ValidateFingerPrintCommand
        {
            get
            {
                return new DelegateCommand(async () =>
                {
                    if (UserSaved)
                    {
                        UserName.Value = _settings.UserNameMasked;
                    }
                    AuthenticationType = await _fingerPrint.GetAuthenticationTypeAsync();
                    if (!await _fingerPrint.IsAvailableAsync())
                    {
                        // A device can report a biometric kind that is not usable; treating it as
                        // None keeps OnLogin from prompting.
                        AuthenticationType = AuthenticationType.None;
                    }
                    if (AuthenticationType != Plugin.Fingerprint.Abstractions.AuthenticationType.None && _settings.IsLoggedIn && _settings.UseFigerPrint)
                    {
                        if (await ValidateTouchID())
                        {
                            // autoLogin true keeps OnLogin from prompting a second time right
                            // after this scan.
                            await OnLogin(_settings.UserName, _settings.Password, true);
                        }
                    }
                });
            }
        }

        public DelegateCommand GoToForgotPasswordCommand
        {
            get
            {
                return new DelegateCommand(async () =>
                {
                    await _navigationService.NavigateAsync("ForgotPasswordPage");
                    _analyticsService.LogEvent("forgot");
                });
            }
        }

        public DelegateCommand GoToSignUpCommand
        {
            get
            {
                return new DelegateCommand(async () =>
                {
                    await _navigationService.NavigateAsync("SignUpPage");
                    _analyticsService.LogEvent("signup");
                });
            }
        }
        public DelegateCommand LoginCommand
        {
            get
            {
                return new DelegateCommand(async () =>
                {
                    // Both fields are validated before the check so each shows its own message;
                    // putting the calls inside one && would skip the password check when the
                    // username fails.
                    bool isUsernameValid = UserName.Validate();
                    bool isPasswordValid = Password.Validate();

                    if (isUsernameValid && isPasswordValid)
                    {
                        // When a saved user leaves the masked name untouched, the real stored name
                        // is sent instead; any edit to the field sends the typed text.
                        string userToLogin = UserSaved && UserName.Value.Equals(_settings.UserNameMasked) ? _settings.UserName : UserName.Value;
                        await OnLogin(userToLogin, Password.Value);
                    }
                });
            }
        }

        private async Task OnLogin(string username, string password, bool autoLogin = false)
        {
            var result = await RunSafe(_authenticationService.Login(username, password));

            if (result.SuccessResult)
            {
                bool validated = true;
                // A typed sign-in with a sensor available and RememberMe on must also pass the
                // scan. If the scan fails or is cancelled, nothing is saved and no navigation
                // happens, even though the server accepted the credentials.
                if (!autoLogin && AuthenticationType != AuthenticationType.None && RememberMe)
                {
                    validated = await ValidateTouchID();
                }
                if (validated)
                {
                    _settings.SaveLoginCredentials(result.Result.Access_token, result.Result.Token_type, username, password, AuthenticationType != AuthenticationType.None, RememberMe,result.Result.ContractsType);
                    var redirectCare = await RunSafe(_accountService.GetRedirectCare());
                    // A null redirect gives null parameters, so the main page opens without one.
                    var parameters = redirectCare == null ? null : new NavigationParameters() { { "CareExpandUrl", redirectCare } };
                    // The leading slash makes this an absolute navigation that replaces the stack,
                    // so going back does not return to the sign-in page.
                    await _navigationService.NavigateAsync("/MainTabbedPage?selectedTab=HomePage", parameters);
                    // The "email" entry carries the RememberMe value, and use_fast_login records
                    // whether a sensor was available.
                    _analyticsService.LogEvent("login", new Dictionary<string, string>() { { "email", $"{RememberMe}" }, { "use_fast_login", $"{AuthenticationType != AuthenticationType.None}" } });
                }
            }
            else
            {
                // Only the first error is shown; when there is none, a generic message appears.
                if (result.Errors.FirstOrDefault() != null)
                {
                    await _userDialogs.AlertAsync(result.Errors.FirstOrDefault(), GeneralMessagesResource.LoginError);
                }
                else
                {
                    await _userDialogs.AlertAsync(GeneralMessagesResource.ErrorOcurredMessage, GeneralMessagesResource.ErrorOcurred);
                }
            }


        }

        private async Task<bool> ValidateTouchID()
        {
            // Each prompt gets a fresh token source, stored on App where it can be reached outside
            // this view model; its token is passed to AuthenticateAsync.
            App.FingerPrintCancellationTokenSource = new CancellationTokenSource();
            FingerprintAuthenticationResult result = null;
            try
            {
                // Fingerprint gets the touch wording; every other type gets the face wording.
                result = await _fingerPrint.AuthenticateAsync(new AuthenticationRequestConfiguration(AuthenticationType == AuthenticationType.Fingerprint ? GeneralMessagesResource.LoginWithTouchID : GeneralMessagesResource.FaceIDFor, AuthenticationType == AuthenticationType.Fingerprint ? GeneralMessagesResource.LoginWithTouchIDDescription : GeneralMessagesResource.LoginWithFaceID), App.FingerPrintCancellationTokenSource.Token);
            }
            catch (TaskCanceledException)
            {
            }
            catch (Exception)
            {
            }
            // Cancellation or any other exception leaves result null, so the method returns false
            // instead of throwing; only a Succeeded status returns true.
            return result?.Status == FingerprintAuthenticationResultStatus.Succeeded;
        }

        public override void OnAppearing()
        {
            // The sensor check (and auto sign-in) runs only when AppStatus holds its default value
            // and the user did not come from a settings logout.
            if (App.AppStatus == default && !LogoutFromSetting)
            {
                ValidateFingerPrintCommand.Execute();
            }
            // Logged on every appearance, whether or not the biometric check ran.
            _analyticsService.SetScreenName("Login");
        }

        public override void OnDisappearing()
        {
        }

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            if (parameters.ContainsKey("LogoutFromSetting"))
            {
                // The stored session is marked as signed out and the cache cleared, whatever the
                // state the caller left it in.
                if (parameters.GetValue<bool>("LogoutFromSetting"))
                {
                    // Only a true value is stored, so this code never resets the flag to false;
                    // OnAppearing reads it to skip the automatic sign-in.
                    LogoutFromSetting = parameters.GetValue<bool>("LogoutFromSetting");
                    _settings.IsLoggedIn = false;
                    _cachingService.CleanData();
                }
            }
        }
    }
}
