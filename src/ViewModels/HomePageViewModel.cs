/*
 * Drives the home screen: it builds the menu options, loads the member cards, the TePaga balance,
 * the app configuration and the redirect-care links, and turns taps into action sheets, calls,
 * emails, browser launches or page navigation. Initialize always adds the fixed options. Only when
 * a CareExpandUrl parameter arrives does it add the optional options and run the loads, in the
 * order balance, cards, configuration, redirect links. The Medilinea, MedilineaMD and Telecare
 * handlers read the AppConfiguration and redirectCare values those loads fill in, so a tap before
 * the loads finish returns early or ends in an error popup. The constructor subscribes to session
 * expiry, and only LogOut unsubscribes.
 */
using Acr.UserDialogs;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Prism.Services.Dialogs;
using TelreRen.Constants;
using TelreRen.Contracts.Data;
using TelreRen.Contracts.General;
using TelreRen.Helpers;
using TelreRen.Models;
using TelreRen.Models.Responses;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using AppResources = TelreRen.Resources.Resx.GeneralMessagesResource;

namespace TelreRen.ViewModels
{
    /// <summary>
    /// Bindable state for the home page. Each setter below skips the assignment and the
    /// PropertyChanged event when the new value equals the current one, using Equals for objects
    /// and == for value types.
    /// </summary>
    public class HomePageViewModel : BaseViewModel
    {
        /// <summary>
        /// Services injected through the constructor and assigned there once. The
        /// _navigationService, _analyticsService and _userDialogs used below are not declared here
        /// and come from BaseViewModel.
        /// </summary>
        readonly IDialogService _dialogService;
        readonly IResourceManagerHelper _resourceManagerHelper;
        readonly ICardService _cardService;
        readonly ICoverCertificationService _coverCertificationService;
        readonly IFileService _fileService;
        readonly ISessionService _sessionService;
        readonly ISettings _settings;
        readonly ICareExpandService _careExpandService;
        readonly IPageDialogService _pageDialogService;
        readonly IConfigurationService _configurationService;
        readonly IAccountService _accountService;
        readonly IUserDialogs _dialogs;
        readonly ITePagaService _tePagaService;

        /// <summary>
        /// Cards for the carousel. GetMemberCardListCommand replaces the whole collection rather
        /// than editing it, so bindings see one change per load.
        /// </summary>
        ObservableCollection<MemberCard> _memberCardList;
        public ObservableCollection<MemberCard> MemberCardList
        {
            get => _memberCardList;
            set
            {
                if (Equals(MemberCardList, value))
                {
                    return;
                }

                _memberCardList = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Carousel position. GetMemberCardListCommand resets it to 0, but only when more than one
        /// card loads.
        /// </summary>
        int _currentSelectedMemberCard;
        public int CurrentSelectedMemberCard
        {
            get => _currentSelectedMemberCard;
            set
            {
                if (_currentSelectedMemberCard == value)
                {
                    return;
                }

                _currentSelectedMemberCard = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Starts as an empty collection so Initialize can add to it directly. Nothing in this
        /// class clears it, so each Initialize call appends another set of options.
        /// </summary>
        ObservableCollection<ItemOption> _itemOptions = new ObservableCollection<ItemOption>();
        public ObservableCollection<ItemOption> ItemOptions
        {
            get => _itemOptions;
            set
            {
                if (Equals(ItemOptions, value))
                {
                    return;
                }

                _itemOptions = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// True when the last successful card load returned at least one card. It also decides
        /// whether the contract number is updated.
        /// </summary>
        bool _hasCarouselItems;
        public bool HasCarouselItems
        {
            get => _hasCarouselItems;
            set
            {
                if (_hasCarouselItems == value)
                {
                    return;
                }

                _hasCarouselItems = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Set from the Data navigation parameter in Initialize.
        /// </summary>
        MemberCard _data;
        public MemberCard Data
        {
            get => _data;
            set
            {
                if (Equals(Data, value))
                {
                    return;
                }

                _data = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Holds the titles, phone numbers and texts for the Medilinea, MedilineaMD and Telecare
        /// action sheets. It stays null until GetConfiguratarionData completes, and those handlers
        /// return early while it is null.
        /// </summary>
        MenuTopContactMyBranelorCorpTHTM _appConfiguration;
        public MenuTopContactMyBranelorCorpTHTM AppConfiguration
        {
            get => _appConfiguration;
            set
            {
                if (Equals(AppConfiguration, value))
                {
                    return;
                }

                _appConfiguration = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Filled by GetredirectCareExpand. LoadTelecare and LoadTelehealth take their online URL
        /// from here, not from the CareExpandUrl navigation parameter.
        /// </summary>
        redirectCareExpand _redirectCare;
        public redirectCareExpand redirectCare
        {
            get => _redirectCare;
            set
            {
                if (Equals(redirectCare, value))
                {
                    return;
                }

                _redirectCare = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Last TePaga balance response. GoToTePaga branches on its CustomerHttpStatusCode, and
        /// GetBalance derives the availability flags from it.
        /// </summary>
        BalanceData _balance;
        public BalanceData Balance
        {
            get => _balance;
            set
            {
                if (Equals(Balance, value))
                {
                    return;
                }

                _balance = value;
                OnPropertyChanged();
            }
        }

        ObservableCollection<IEnumerable<BalanceData>> _balanceData;
        public ObservableCollection<IEnumerable<BalanceData>> BalanceData
        {
            get => _balanceData;
            set
            {
                if (Equals(BalanceData, value))
                {
                    return;
                }

                _balanceData = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Display model that GetBalance builds only when the balance carries a member id.
        /// </summary>
        AvailableBalanceResponse _avaliableBalance;
        public AvailableBalanceResponse AvaliableBalance
        {
            get => _avaliableBalance;
            set
            {
                if (Equals(AvaliableBalance, value))
                {
                    return;
                }

                _avaliableBalance = value;
                OnPropertyChanged();
            }
        }

        TransactionData _transaction;
        public TransactionData transaction
        {
            get => _transaction;
            set
            {
                if (Equals(transaction, value))
                {
                    return;
                }

                _transaction = value;
                OnPropertyChanged();
            }
        }

        double _availableBalanceD;
        public double AvailableBalanceD
        {
            get => _availableBalanceD;
            set
            {
                if (_availableBalanceD == value)
                    return;

                _availableBalanceD = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// GetBalance sets IsAvalilable, IsUnavailable and IsMaintenance. In this class the last
        /// two are only ever set to true, so once set they stay set for the life of this view
        /// model.
        /// </summary>
        bool _isAvalilable;
        public bool IsAvalilable
        {
            get => _isAvalilable;
            set
            {
                if (_isAvalilable == value)
                    return;

                _isAvalilable = value;
                OnPropertyChanged();
            }
        }

        bool _isUnavailable;
        public bool IsUnavailable
        {
            get => _isUnavailable;
            set
            {
                if (_isUnavailable == value)
                    return;

                _isUnavailable = value;
                OnPropertyChanged();
            }
        }

        bool _isMaintenance;
        public bool IsMaintenance
        {
            get => _isMaintenance;
            set
            {
                if (_isMaintenance == value)
                    return;

                _isMaintenance = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Each read of this property builds a new command. A 500 status offers an action sheet to
        /// reach support by phone or email, and a 503 status shows a maintenance alert. Any other
        /// status, including 400, navigates to TePagaPage. A null Balance throws inside the try,
        /// and the general catch shows the TePaga error popup.
        /// </summary>
        public DelegateCommand GoToTePaga => new DelegateCommand(
            async () =>
            {
                try
                {
                    if (Balance.CustomerHttpStatusCode == 500)
                    {
                        var phoneNumberText = $"{AppResources.Call} 1-800-555-0100";
                        var phoneNumber = "1-800-555-0100";
                        var email = $"{AppResources.Email} service@insurer.example";
                        var btnCancelText = AppResources.Cancel;

                        // Prism puts the email text in the cancel slot, the call text in the
                        // destructive slot and the description as a plain button. The sheet
                        // returns the text of the tapped button, so the checks below compare
                        // against these exact strings.
                        var response = await _pageDialogService.DisplayActionSheetAsync(AppResources.TePagaBalance, email, phoneNumberText, AppResources.TePagaBalanceDescription);


                        if (response == btnCancelText)
                        {
                            return;
                        }

                        if (response == phoneNumberText)
                        {
                            _analyticsService.LogEvent("accessTepaUnavalilabe_phone");
                            await Launcher.OpenAsync(new Uri($"tel:{phoneNumber}"));
                        }

                        if (response == email)
                        {
                            // The subject and body both come from the EmailIssueTePaga resource.
                            // Email.ComposeAsync throws FeatureNotSupportedException where email
                            // is unsupported, and the matching catch shows the error popup. The
                            // analytics event is then skipped.
                            await Xamarin.Essentials.Email.ComposeAsync(new EmailMessage
                            {
                                Subject = _resourceManagerHelper.GetValue("EmailIssueTePaga"),
                                Body = _resourceManagerHelper.GetValue("EmailIssueTePaga"),
                                To = new List<string> { _resourceManagerHelper.GetValue("EmailIssueTePagaTo") }
                            });
                            _analyticsService.LogEvent("accessTepaUnavalilabe_email");
                        }

                        // This return keeps a 500 status from reaching the navigation below,
                        // whichever button was chosen.
                        return;
                    }

                    if (Balance.CustomerHttpStatusCode == 503)
                    {
                        await _pageDialogService.DisplayAlertAsync(AppResources.TePagaBalance, AppResources.TePagaBalanceDescriptionOK, "OK"); return;
                    }


                    // Reached for every status other than 500 and 503. The analytics event is
                    // logged only after navigation returns.
                    await _navigationService.NavigateAsync("TePagaPage");
                    _analyticsService.LogEvent("TePaga");
                }
                catch (ArgumentNullException)
                {
                    _dialogService.ShowDialog("MessagePopUPView", new MessageBuilder(MessageType.Error, "", AppResources.ErrorTePagaService, AppResources.Ok, null), dialogResult => { });
                }
                catch (FeatureNotSupportedException)
                {
                    _dialogService.ShowDialog("MessagePopUPView", new MessageBuilder(MessageType.Error, "", AppResources.ErrorTePagaService, AppResources.Ok, null), dialogResult => { });
                }
                catch (Exception)
                {
                    _dialogService.ShowDialog("MessagePopUPView", new MessageBuilder(MessageType.Error, "", AppResources.ErrorTePagaService, AppResources.Ok, null), dialogResult => { });
                }
            });

        /// <summary>
        /// Loads the configuration read by LoadMedilinea, LoadTelecare and LoadTelehealth.
        /// </summary>
        public async Task GetConfiguratarionData()
        {
            AppConfiguration = await this.RunSafe<MenuTopContactMyBranelorCorpTHTM>(_configurationService.GetConfiguration(), true, "");
        }

        /// <summary>
        /// Loads redirectCare, whose TeleCare and MedilineaMD URLs the online buttons open.
        /// </summary>
        public async Task GetredirectCareExpand()
        {
            redirectCare = await this.RunSafe<redirectCareExpand>(_accountService.GetRedirectCare(), true, "");
        }

        /// <summary>
        /// Fills Balance, then sets the flags in two passes: IsAvalilable from whether a member id
        /// is present, then the status-code switch, which can set IsAvalilable back to false.
        /// Example: a 503 response that still carries a member id first sets IsAvalilable true and
        /// builds AvaliableBalance, then the switch sets IsAvalilable false and IsMaintenance true.
        /// </summary>
        public async Task GetBalance()
        {
            try
            {
                Balance = await this.RunSafe<BalanceData>(_tePagaService.GetBalance(), true, "");

                // A null Balance or Balance.Data throws NullReferenceException here, and the
                // general catch shows the balance error popup.
                if (Balance.Data.Memberid != null)
                {
                    IsAvalilable = true;
                    AvaliableBalance = new AvailableBalanceResponse();
                    AvaliableBalance.LogoPic = Balance.Data.LogoPic;
                    // The 0.00 format gives two decimals with no group separator, and Replace
                    // turns a culture's decimal comma into a point. Example: 12.5 formats as 12,50
                    // under a comma culture and is shown as 12.50.
                    AvaliableBalance.AvailableResponse = $"{Balance.Data.AvailableBalance:0.00}".Replace(",", ".");
                }
                else
                {
                    IsAvalilable = false;
                }

                // A status code not listed here leaves the flags as the member-id check set them.
                switch (Balance.CustomerHttpStatusCode)
                {
                    case 500:
                        IsAvalilable = false;
                        IsUnavailable = true;
                        break;

                    case 503:
                        IsAvalilable = false;
                        IsMaintenance = true;
                        break;

                    // A 400 status only hides the balance; it sets neither IsUnavailable nor
                    // IsMaintenance.
                    case 400:
                        IsAvalilable = false;
                        break;
                }
            }
            catch (ArgumentNullException)
            {
                _dialogService.ShowDialog("MessagePopUPView", new MessageBuilder(MessageType.Error, "", AppResources.ErrorBalance, AppResources.Ok, null), dialogResult => { });
            }
            catch (FeatureNotSupportedException)
            {
                _dialogService.ShowDialog("MessagePopUPView", new MessageBuilder(MessageType.Error, "", AppResources.ErrorBalance, AppResources.Ok, null), dialogResult => { });
            }
            catch (Exception)
            {
                _dialogService.ShowDialog("MessagePopUPView", new MessageBuilder(MessageType.Error, "", AppResources.ErrorBalance, AppResources.Ok, null), dialogResult => { });
            }
        }

        /// <summary>
        /// Stores the services, copies the stored account type into Config, shows the welcome
        /// dialog once and subscribes to session expiry.
        /// </summary>
        public HomePageViewModel(INavigationService navigationService, IDialogService dialogService, IResourceManagerHelper resourceManagerHelper,
                                 ICardService cardService, ICachingService cachingService, IUserDialogs userDialog,
                                 ICoverCertificationService coverCertificationService,
                                 IFileService fileService, ISessionService sessionService, ISettings settings,
                                 IAnalyticsService analyticsService, ICareExpandService careExpandService,
                                 IPageDialogService pageDialogService, IConfigurationService configurationService,
                                 IAccountService accountService, IUserDialogs dialogs, ITePagaService tePagaService) :
            base(navigationService, userDialog, cachingService, analyticsService)
        {
            _sessionService = sessionService;
            _dialogService = dialogService;
            _cardService = cardService;
            _settings = settings;
            _resourceManagerHelper = resourceManagerHelper;
            _fileService = fileService;
            _coverCertificationService = coverCertificationService;
            _careExpandService = careExpandService;
            Config.AccountUserType = _settings.AccountType;
            _pageDialogService = pageDialogService;
            _configurationService = configurationService;
            _accountService = accountService;
            _dialogs = dialogs;
            _tePagaService = tePagaService;

            // The flag is cleared right after Execute starts the command. ShowWelcomeMessage
            // yields before building the dialog, so the flag is already false when the popup
            // appears, and later constructions skip the popup even if this one is never dismissed.
            if (_settings.ShowWelcomeMessage)
            {
                ShowWelcomeMessage.Execute();
                _settings.ShowWelcomeMessage = false;
            }

            // The session service now holds a delegate to this instance, which keeps the instance
            // reachable until LogOut removes the handler.
            _sessionService.OnSessionExpired += HandleSessionExpired;
        }

        /// <summary>
        /// Event handler for OnSessionExpired, which is why it is async void. It clears saved login
        /// credentials, logs a logout event, then unsubscribes through LogOut.
        /// </summary>
        async void HandleSessionExpired(object sender, EventArgs e)
        {
            _settings.CleanLoginCredentials();
            _analyticsService.LogEvent("logout");
            await LogOut();
        }

        /// <summary>
        /// Loads every member card. A failed response changes nothing here, so the previous list
        /// and flags stay. Initialize starts this with Execute and does not wait for it, so it can
        /// still be running while the configuration loads.
        /// </summary>
        public DelegateCommand GetMemberCardListCommand =>
            new DelegateCommand(async () =>
                {
                    var response = await this.RunSafe<List<MemberCard>>(_cardService.GetMemberCardImgBase64All(), false, "MemberCards");

                    if (response.SuccessResult)
                    {
                        // FormatCards runs on the raw list before it is wrapped. The new
                        // collection replaces the old one, raising a single property change.
                        MemberCardList = new ObservableCollection<MemberCard>(response.Result.FormatCards());
                        HasCarouselItems = MemberCardList?.Count > 0;
                        // With one card the index keeps its old value. With two or more it goes
                        // back to the first card.
                        if (MemberCardList.Count > 1)
                        {
                            CurrentSelectedMemberCard = 0;
                        }

                        // The first card's code is saved as the contract number. An empty list
                        // leaves the stored contract number untouched.
                        if (HasCarouselItems)
                            _settings.ContractNumber = MemberCardList?.FirstOrDefault().Code;
                    }
                });

        /// <summary>
        /// Opens the tapped card modally inside ExtendedNavigationPage, passing it under the Data
        /// key.
        /// </summary>
        public DelegateCommand<MemberCard> CardSelectedCommand =>
            new DelegateCommand<MemberCard>(async (param) =>
                {
                    var navigationParams = new NavigationParameters { { "Data", param } };
                    _analyticsService.LogEvent("card");
                    await _navigationService.NavigateAsync("ExtendedNavigationPage/CardDetailPage", navigationParams, useModalNavigation: true);
                });

        /// <summary>
        /// Opens settings modally. The analytics event is logged after navigation returns.
        /// </summary>
        public DelegateCommand SettingsCommand =>
            new DelegateCommand(async () =>
            {
                await _navigationService.NavigateAsync("NavigationPage/SettingsPage", useModalNavigation: true);
                _analyticsService.LogEvent("settings");
            });

        /// <summary>
        /// Calls the settings Logout before LogOut removes the session handler. Neither step
        /// navigates away.
        /// </summary>
        public DelegateCommand LogOutCommand =>
            new DelegateCommand(async () =>
            {
                _settings.Logout();
                await LogOut();
            });

        /// <summary>
        /// Shared by LogOutCommand and HandleSessionExpired. Its only step is removing the
        /// session-expired handler, so a second call removes nothing.
        /// </summary>
        async Task LogOut()
        {
            _sessionService.OnSessionExpired -= HandleSessionExpired;
        }

        /// <summary>
        /// Task.Yield lets the constructor, which starts this command, return before the dialog
        /// code runs. BeginInvokeOnMainThread then puts the dialog on the UI thread. Null resource
        /// values become empty strings, so the dialog never receives null text.
        /// </summary>
        public DelegateCommand ShowWelcomeMessage =>
            new DelegateCommand(async () =>
            {
                await Task.Yield();

                MainThread.BeginInvokeOnMainThread(() =>
                {
                    var dialogParams = new MessageBuilder(MessageType.Sucess,
                                                          _resourceManagerHelper.GetValue("WelcomeTitle") ?? "",
                                                          _resourceManagerHelper.GetValue("AppDescription") ?? "",
                                                          AppResources.Start);

                    // The result callback is empty, so closing the popup triggers nothing further.
                    _dialogService.ShowDialog("MessagePopUPView", dialogParams,
                                              dialogResult =>
                                              {
                                              });
                });
            });

        /// <summary>
        /// Chooses a handler by comparing the tapped option's title with the resource strings
        /// Initialize used to build the options, so a resource value must match in both places. The
        /// checks run in order and the first match wins. A title that matches none does nothing.
        /// </summary>
        public DelegateCommand<ItemOption> ItemSelectedCommand =>
            new DelegateCommand<ItemOption>(async (x) =>
            {
                if (x.Title == AppResources.CoverageCoverage)
                {
                    await GetCoverageCertification();
                }
                else if (x.Title == AppResources.FavoriteProvider)
                {
                    await _navigationService.NavigateAsync("FavoriteProvidersPage");
                    _analyticsService.LogEvent("favorites");
                }
                else if (x.Title == _resourceManagerHelper.GetValue("MainHomeOptionTitle"))
                {
                    _analyticsService.LogEvent("medilinea");
                    // LoadMedilinea is async void and is not awaited, so the command finishes at
                    // once while the sheet is still open. Its errors are handled inside it.
                    LoadMedilinea();
                }
                else if (x.Title == _resourceManagerHelper.GetValue("SecondaryHomeOptionTitle"))
                {
                    await LoadTelehealth();
                }
                else if (x.Title == _resourceManagerHelper.GetValue("Telecare"))
                {
                    await LoadTelecare();
                }
            });

        /// <summary>
        /// Shows the Medilinea sheet with no cancel button, the call text as the destructive button
        /// and Text1 as a plain button; only the call choice acts. It returns early while
        /// AppConfiguration is null.
        /// </summary>
        async void LoadMedilinea()
        {
            try
            {
                if (AppConfiguration == null) return;

                var title = AppConfiguration.Medilinea_Title;
                var phoneNumber = AppConfiguration.Medilinea_Phone;
                var phoneNumberText = $"{AppResources.Call} {AppConfiguration.Medilinea_Phone}";

                var response = await _pageDialogService.DisplayActionSheetAsync(title, null, phoneNumberText, AppConfiguration.Medilinea_Text1);
                if (response == phoneNumberText)
                {
                    _analyticsService.LogEvent("accessmedilinea_phone");
                    // Dots are removed before the tel: URI is built, so 555.0100 becomes 5550100.
                    var cleanphoneNumber = phoneNumber.Replace(".", "");
                    await Launcher.OpenAsync(new Uri($"tel:{cleanphoneNumber}"));
                }
            }
            catch (ArgumentNullException)
            {
                _dialogService.ShowDialog("MessagePopUPView", new MessageBuilder(MessageType.Error, "", AppResources.ErrorMedilineaService, AppResources.Ok, null), dialogResult => { });
            }
            catch (FeatureNotSupportedException)
            {
                _dialogService.ShowDialog("MessagePopUPView", new MessageBuilder(MessageType.Error, "", AppResources.ErrorMedilineaService, AppResources.Ok, null), dialogResult => { });
            }
            catch (Exception)
            {
                _dialogService.ShowDialog("MessagePopUPView", new MessageBuilder(MessageType.Error, "", AppResources.ErrorMedilineaService, AppResources.Ok, null), dialogResult => { });
            }
        }

        /// <summary>
        /// The Telecare sheet uses Continue online in the cancel slot and the call text in the
        /// destructive slot. The phone choice dials the configured number with no dot removal, and
        /// the online choice opens redirectCare.TeleCare.
        /// </summary>
        async Task LoadTelecare()
        {
            try
            {
                if (AppConfiguration == null) return;

                var title = AppConfiguration.Telecare_Title;
                var phoneNumber = AppConfiguration.Telecare_Phone;
                var phoneNumberText = $"{AppResources.Call} {AppConfiguration.Telecare_Phone}";
                var onlineContact = AppResources.ContinueOnline;
                // redirectCare is read before the sheet is shown. If GetredirectCareExpand has not
                // filled it yet, this throws NullReferenceException, and the general catch shows
                // the Telecare error popup.
                var urlContact = redirectCare.TeleCare;
                var btnCancelText = AppResources.Cancel;

                var response = await _pageDialogService.DisplayActionSheetAsync(title, onlineContact, phoneNumberText, AppConfiguration.Telecare_Text1);

                if (response == btnCancelText)
                {
                    return;
                }

                if (response == phoneNumberText)
                {
                    _analyticsService.LogEvent("accesstelecare_phone");
                    // PhoneDialer.Open throws ArgumentNullException for a null or empty number and
                    // FeatureNotSupportedException where dialing is unsupported. Each lands in its
                    // matching catch and shows the Telecare error popup.
                    PhoneDialer.Open(phoneNumber);
                    return;
                }

                if (response == onlineContact)
                {
                    _analyticsService.LogEvent("accesstelecare_online");
                    // A null or empty URL becomes an empty string, which new Uri rejects with
                    // UriFormatException. The general catch then shows the error popup.
                    await Launcher.OpenAsync(new Uri(urlContact ?? ""));
                    return;
                }
            }
            catch (ArgumentNullException)
            {
                _dialogService.ShowDialog("MessagePopUPView", new MessageBuilder(MessageType.Error, "", AppResources.ErrorTelecareService, AppResources.Ok, null), dialogResult => { });
            }
            catch (FeatureNotSupportedException)
            {
                _dialogService.ShowDialog("MessagePopUPView", new MessageBuilder(MessageType.Error, "", AppResources.ErrorTelecareService, AppResources.Ok, null), dialogResult => { });
            }
            catch (Exception)
            {
                _dialogService.ShowDialog("MessagePopUPView", new MessageBuilder(MessageType.Error, "", AppResources.ErrorTelecareService, AppResources.Ok, null), dialogResult => { });
            }
        }

        /// <summary>
        /// Follows the same flow as LoadTelecare, using the MedilineaMD configuration fields and
        /// redirectCare.MedilineaMD, with its own analytics events and error message.
        /// </summary>
        async Task LoadTelehealth()
        {
            try
            {
                if (AppConfiguration == null) return;

                var title = AppConfiguration.MedilineaMD_Title;
                var phoneNumber = AppConfiguration.MedilineaMD_Phone;
                var phoneNumberText = $"{AppResources.Call} {AppConfiguration.MedilineaMD_Phone}";
                var onlineContact = AppResources.ContinueOnline;
                var urlContact = redirectCare.MedilineaMD;
                var btnCancelText = AppResources.Cancel;

                var response = await _pageDialogService.DisplayActionSheetAsync(title, onlineContact, phoneNumberText, AppConfiguration.MedilineaMD_Text1);

                if (response == btnCancelText)
                {
                    return;
                }

                if (response == phoneNumberText)
                {
                    _analyticsService.LogEvent("accessMedilineamd_phone");
                    PhoneDialer.Open(phoneNumber);
                    return;
                }

                if (response == onlineContact)
                {
                    _analyticsService.LogEvent("accessMedilineamd_online");
                    await Launcher.OpenAsync(new Uri(urlContact ?? ""));
                    return;
                }
            }
            catch (ArgumentNullException)
            {
                _dialogService.ShowDialog("MessagePopUPView", new MessageBuilder(MessageType.Error, "", AppResources.ErrorMedilineaMDService, AppResources.Ok, null), dialogResult => { });
            }
            catch (FeatureNotSupportedException)
            {
                _dialogService.ShowDialog("MessagePopUPView", new MessageBuilder(MessageType.Error, "", AppResources.ErrorMedilineaMDService, AppResources.Ok, null), dialogResult => { });
            }
            catch (Exception)
            {
                _dialogService.ShowDialog("MessagePopUPView", new MessageBuilder(MessageType.Error, "", AppResources.ErrorMedilineaMDService, AppResources.Ok, null), dialogResult => { });
            }
        }


        /// <summary>
        /// Requests the coverage PDF as Base64, saves it under a name built from the first card,
        /// and navigates to CoverageCertificationPage with the saved result and that name. It has
        /// three failure paths: an empty Base64 string, an empty save result, and an unsuccessful
        /// response.
        /// </summary>
        async Task GetCoverageCertification()
        {
            // Collects the saved file and the display name that become the navigation parameters.
            var coverageFile = new FileShareCoverage();
            var response = await this.RunSafe<CoverageCertification>(_coverCertificationService.GetCertificateOfCoveragePdf(),
                                                                    true,
                                                                    "CoverageCertification");

            if (response.SuccessResult)
            {
                if (!string.IsNullOrEmpty(response.Result?.CoverageCertificationBase64Pdf))
                {
                    // The predicate is always true, so this takes the first card, or null when
                    // the cards have not loaded or there are none: the member name is then left out.
                    var firstCard = MemberCardList?.Where(x => x.Name == x.Name).FirstOrDefault();
                    // Convert.FromBase64String throws FormatException on text that is not valid
                    // Base64, before any save happens. The file name is the CoverageShare text, a
                    // space and the card name. With no card, the name is the resource text and a
                    // trailing space. A null _fileService yields null, which takes the bad-format
                    // branch.
                    var fileResult = _fileService?.DownloadAndSaveFromByte(
                                              Convert.FromBase64String(response.Result.CoverageCertificationBase64Pdf),
                                              $"{AppResources.CoverageShare} {firstCard?.Name}",
                                              ".pdf");

                    coverageFile.File = fileResult;
                    coverageFile.Name = firstCard?.Name;

                    // Only a non-empty save result navigates. Null or empty is reported to App
                    // Center Crashes and shown as a generic error.
                    if (!string.IsNullOrEmpty(fileResult))
                    {
                        _analyticsService.LogEvent("coverage_download");
                        await _navigationService.NavigateAsync("CoverageCertificationPage",
                                                                new NavigationParameters
                                                                {
                                                            { "Data", coverageFile.File },
                                                            { "Title", coverageFile.Name }
                                                                });
                    }
                    else
                    {
                        Microsoft.AppCenter.Crashes.Crashes.TrackError(new Exception("Coverage Certification Service - Bad Format - Expecting Base64 String PDF"));
                        await _userDialogs.AlertAsync(AppResources.ErrorOcurredMessage, AppResources.ErrorOcurred);
                    }
                }
                else
                {
                    Microsoft.AppCenter.Crashes.Crashes.TrackError(new Exception("Coverage Certification Service - Empty PDF"));
                    await _userDialogs.AlertAsync(AppResources.ErrorOcurredMessage, AppResources.ErrorOcurred);
                }

            }
            else
            {
                // Only the first error is shown, titled with the coverage option's text. With no
                // errors, a generic alert appears instead.
                var message = response.Errors.FirstOrDefault();

                if (message != null)
                {
                    await _userDialogs.AlertAsync(message, AppResources.CoverageCoverage);
                }
                else
                {
                    await _userDialogs.AlertAsync(AppResources.ErrorOcurredMessage, AppResources.ErrorOcurred);
                }
            }
        }

        /// <summary>
        /// Sets the analytics screen name on every appearance. The user id is set only when logged
        /// in with a non-empty user name.
        /// </summary>
        public override void OnAppearing()
        {
            base.OnAppearing();
            _analyticsService.SetScreenName("Home");
            if (_settings.IsLoggedIn && !string.IsNullOrEmpty(_settings.UserName))
            {
                _analyticsService.SetUserId(_settings.UserName);
            }
        }

        /// <summary>
        /// This override is async void, so the navigation framework does not wait for the loads
        /// below. Three options are always added. MedilineaMD and Telecare are added only when the
        /// CareExpandUrl parameter carries a non-empty URL for each, and the data loads run only
        /// inside that branch.
        /// </summary>
        public override async void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);

            // The cast throws InvalidCastException if Data holds anything other than a MemberCard.
            if (parameters.ContainsKey("Data"))
                Data = (MemberCard)parameters["Data"];

            ItemOptions.Add(new ItemOption(AppResources.CoverageCoverage, AppResources.CoverageCoverageDescription, null));
            ItemOptions.Add(new ItemOption(AppResources.FavoriteProvider, AppResources.FavoriteProviderDescription, null));
            ItemOptions.Add(new ItemOption(_resourceManagerHelper.GetValue("MainHomeOptionTitle"), _resourceManagerHelper.GetValue("MainHomeOptionDescription"), "Medilinea"));

            var careExpandUrl = new redirectCareExpand();
            if (parameters.ContainsKey("CareExpandUrl"))
            {
                careExpandUrl = (redirectCareExpand)parameters["CareExpandUrl"];
                if (!string.IsNullOrEmpty(careExpandUrl.MedilineaMD))
                {
                    ItemOptions.Add(new ItemOption(_resourceManagerHelper.GetValue("SecondaryHomeOptionTitle"), _resourceManagerHelper.GetValue("SecondaryHomeOptionDescription"), "MedilineaMD"));
                }
                if (!string.IsNullOrEmpty(careExpandUrl.TeleCare))
                {
                    ItemOptions.Add(new ItemOption(_resourceManagerHelper.GetValue("Telecare"), _resourceManagerHelper.GetValue("TelecareDescription"), "Telecare"));
                }

                // The balance is awaited first. The card command is started without awaiting, so
                // the configuration and redirect links load while cards may still be loading.
                // Until those last two finish, the Medilinea, MedilineaMD and Telecare handlers
                // return early or show their error popup.
                await GetBalance();
                GetMemberCardListCommand.Execute();
                await GetConfiguratarionData();
                await GetredirectCareExpand();
            }
        }
    }
}
