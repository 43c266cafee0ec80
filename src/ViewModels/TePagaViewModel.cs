/*
 * Loads the balance and the transaction list each time the page appears and turns the raw service
 * data into display strings for the view. OnAppearing awaits GetBalance and then GetTransactions.
 * Each of the two catches exceptions from its own work and shows an error popup, so a balance
 * failure does not stop the transaction fetch. Transaction items are rewritten in place with a
 * date label, the first description segment, a signed amount, a credit flag and a last-row flag.
 * IsData, NoData and IsDataForCurrenceBalance record whether data arrived, and
 * EmailCustomerCommand opens the device email composer.
 */
using Acr.UserDialogs;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services.Dialogs;
using TelreRen.Contracts.Data;
using TelreRen.Contracts.General;
using TelreRen.Extensions;
using TelreRen.Helpers;
using TelreRen.Models;
using TelreRen.Models.Responses;
using TelreRen.Resources.Resx;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using System.ComponentModel;

namespace TelreRen.ViewModels
{
    public class TePagaViewModel : BaseViewModel
    {
        #region TePagaViewModel Fields
        /// <summary>
        /// Last balance response from the service; GetBalance reads its Data for the logo and the
        /// available amount.
        /// </summary>
        private BalanceData _balance;
        private ObservableCollection<IEnumerable<BalanceData>> _balanceData;
        private ITePagaService _tePagaService;
        /// <summary>
        /// Display-ready balance, built fresh on each GetBalance call whose response has Data.
        /// </summary>
        private AvailableBalanceResponse _avaliableBalance;
        /// <summary>
        /// Raw response of the last GetTransactions call; its items are rewritten in place while
        /// they are formatted.
        /// </summary>
        private TransactionData _transaction;
        /// <summary>
        /// Once at least one item is formatted, this references the same object as _transaction, so
        /// both expose the formatted items.
        /// </summary>
        private TransactionData _transactions;
        private bool _isData;
        private bool _noData;
        private IDialogService _dialogService;
        /// <summary>
        /// Looks up the support email address and the question text by key for
        /// EmailCustomerCommand.
        /// </summary>
        private IResourceManagerHelper _resourceManagerHelper;
        private bool _isDataForCurrenceBalance;
        /// <summary>
        /// Counts transaction items processed by this instance across all GetTransactions calls; it
        /// is not reset between calls.
        /// </summary>
        private int _countTePaga;
        #endregion

        #region TePagaViewModel Properties
        public BalanceData Balance
        {
            get => _balance;

            set
            {
                // Skips the change notification when the value is unchanged; the other setters
                // follow the same pattern.
                if (Equals(_balance, value))
                {
                    return;
                }

                _balance = value;
                RaisePropertyChanged(nameof(Balance));
            }
        }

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
                RaisePropertyChanged(nameof(BalanceData));
            }
        }

        public AvailableBalanceResponse AvaliableBalance
        {
            get => _avaliableBalance;

            set
            {
                if (Equals(_avaliableBalance, value))
                {
                    return;
                }

                _avaliableBalance = value;
                RaisePropertyChanged(nameof(AvaliableBalance));
            }
        }

        public TransactionData transaction
        {
            get => _transaction;

            set
            {
                if (Equals(_transaction, value))
                {
                    return;
                }

                _transaction = value;
                RaisePropertyChanged(nameof(transaction));
            }
        }

        public TransactionData Transactions
        {
            get => _transactions;
            set
            {
                if (Equals(_transactions, value))
                {
                    return;
                }

                _transactions = value;
                RaisePropertyChanged(nameof(Transactions));
            }
        }

        public bool IsData
        {
            get => _isData;
            set
            {
                if (_isData == value)
                {
                    return;
                }

                _isData = value;
                RaisePropertyChanged(nameof(IsData));
            }
        }

        public bool NoData
        {
            get => _noData;
            set
            {
                if (_noData == value)
                {
                    return;
                }

                _noData = value;
                RaisePropertyChanged(nameof(NoData));
            }
        }

        public bool IsDataForCurrenceBalance
        {
            get => _isDataForCurrenceBalance;
            set
            {
                if (_isDataForCurrenceBalance == value)
                {
                    return;
                }

                _isDataForCurrenceBalance = value;
                RaisePropertyChanged(nameof(IsDataForCurrenceBalance));
            }
        }

        public int CountTePaga
        {
            get => _countTePaga;
            set
            {
                if (_countTePaga == value)
                {
                    return;
                }

                _countTePaga = value;
                RaisePropertyChanged(nameof(CountTePaga));
            }
        }
        #endregion

        #region TePagaViewModel Constructors
        /// <summary>
        /// User dialogs, caching and analytics go to the base constructor; the TePaga service,
        /// dialog service and resource helper are kept here.
        /// </summary>
        public TePagaViewModel
        (
            ITePagaService tePagaService,
            INavigationService navigationService,
            IUserDialogs userDialogs,
            ICachingService cachingService,
            IAccountService accountService,
            IAnalyticsService analyticsService,
            IDialogService dialogService,
            IResourceManagerHelper resourceManagerHelper
        ) : base(navigationService, userDialogs, cachingService, analyticsService)
        {
            _tePagaService = tePagaService;
            _dialogService = dialogService;
            _resourceManagerHelper = resourceManagerHelper;
        }
        #endregion

        #region TePagaViewModel Methods
        /// <summary>
        /// Fetches transactions and rewrites each item's date, description and amount into display
        /// strings. A null or empty list sets NoData and stops; any exception shows the transaction
        /// error popup.
        /// </summary>
        public async Task GetTransactions()
        {
            // The three handlers below differ only in type and show the same popup with an empty
            // callback; the general Exception handler must come last because C# rejects a handler
            // for a derived type after one for its base.
            try
            {
                // A null response or null Data makes the next line throw NullReferenceException,
                // which lands in the general catch and shows the transaction error popup.
                transaction = await RunSafe(_tePagaService.GetTransactions(), true, "");
                // A null or empty list leaves IsData false and NoData true, so the view shows the
                // empty state.
                if (transaction.Data.Transactions == null || transaction.Data.Transactions.Count == 0)
                {
                    IsData = false;
                    NoData = true;

                    return;
                }

                // Replaced by the response object at the first item; the setter's equality check
                // means the later assignments in the loop raise no further notice.
                Transactions = new TransactionData();
                // The list is non-empty at this point, so this is the real final item and never
                // the default.
                var lastElement = transaction.Data.Transactions.LastOrDefault();
                foreach (var item in transaction.Data.Transactions)
                {
                    // Only the final item gets true; with three items, only the third.
                    item.IsOneOrTheLastLine = item == lastElement ? true : false;
                    // The date alone, month first with leading zeros, such as "03/07/2024", in the
                    // same format as the Today and Yesterday dates below.
                    item.TrxtDataResponse = item.TrxDate.ToString("MM/dd/yyyy");
                    // A "<<" or a run of two, three or five spaces cuts the description, and
                    // single spaces are kept, so "COFFEE SHOP  REF 12<<X" keeps "COFFEE SHOP".
                    // Empty parts are dropped, so leading separators are skipped. An empty
                    // description, or one made only of separators, yields no parts, and indexing
                    // part 0 throws into the general catch.
                    var descriptionSeparators = new string[] { "<<", "  ", "     ", "   " };
                    var descriptionParts = item.Description.Split(descriptionSeparators, StringSplitOptions.RemoveEmptyEntries);
                    // Description and StringFormated both get the first part, so the full
                    // description no longer remains on the item.
                    item.Description = descriptionParts[0];
                    item.StringFormated = descriptionParts[0];
                    // The custom format "0.00" has no group separator, so the only possible comma
                    // is a decimal comma; under a comma culture 1234.5 gives "1234,50", which
                    // becomes "1234.50".
                    string amount = string.Format("{0:0.00}", item.TrxAmount).Replace(",", ".");
                    // Matching is case-sensitive; any other type leaves DebitCreditResponse and
                    // IsCredit as received.
                    switch (item.Trxtype)
                    {
                        case "DEBIT":
                            item.DebitCreditResponse = "-$" + amount;
                            break;
                        case "CREDIT":
                            item.DebitCreditResponse = "+$" + amount;
                            item.IsCredit = true;
                            break;
                    }

                    // "MM/dd/yyy" writes a four-digit year for current dates, so this matches the
                    // date above.
                    var currentDate = DateTime.Today.ToString("MM/dd/yyy");
                    var yestarday = DateTime.Today.AddDays(-1).ToString("MM/dd/yyy");
                    // Neither label can match a date string, so an item gets at most one
                    // replacement. An item dated yesterday passes this check and is relabelled by
                    // the next one.
                    if (item.TrxtDataResponse == currentDate)
                    {
                        item.TrxtDataResponse = "Today";
                    }

                    if (item.TrxtDataResponse == yestarday)
                    {
                        item.TrxtDataResponse = "Yestarday";
                    }

                    // Set inside the loop, so the flags flip only after the first item is
                    // processed.
                    Transactions = transaction;
                    IsData = true;
                    NoData = false;
                    // Grows by one per item, and the preference is written only when the counter
                    // first reaches 1. For example, three items on the first call store 1 once and
                    // leave the counter at 3, and later calls store nothing.
                    CountTePaga = CountTePaga + 1;
                    if (CountTePaga == 1)
                    {
                        Preferences.Set("CountTePagaKey", CountTePaga);
                    }
                }
            }
            catch (ArgumentNullException)
            {
                _dialogService.ShowDialog(
                                     "MessagePopUPView",
                                      new MessageBuilder(
                                MessageType.Error,
                               "",
                            GeneralMessagesResource.ErrorTePagaTransaction,
                                       GeneralMessagesResource.Ok,
                                       null,
                                        Helpers.Action.None),
                                param =>
                                 { });
            }
            catch (FeatureNotSupportedException)
            {
                _dialogService.ShowDialog(
                               "MessagePopUPView",
                                new MessageBuilder(
                          MessageType.Error,
                         "",
                      GeneralMessagesResource.ErrorTePagaTransaction,
                                 GeneralMessagesResource.Ok,
                                 null,
                                  Helpers.Action.None),
                                param =>
                                { });
            }
            catch (Exception)
            {
                _dialogService.ShowDialog(
                             "MessagePopUPView",
                              new MessageBuilder(
                        MessageType.Error,
                       "",
                    GeneralMessagesResource.ErrorTePagaTransaction,
                               GeneralMessagesResource.Ok,
                               null,
                                Helpers.Action.None),
                                param =>
                                { });
            }
        }

        /// <summary>
        /// Fetches the balance and copies its logo and formatted available amount into a new
        /// AvailableBalanceResponse. IsDataForCurrenceBalance turns true only after both copies
        /// succeed. Any exception, including one from a null response or null Data, shows the
        /// balance error popup instead.
        /// </summary>
        public async Task GetBalance()
        {
            try
            {
                Balance = await RunSafe(_tePagaService.GetBalance(), true, "");
                AvaliableBalance = new AvailableBalanceResponse();
                AvaliableBalance.LogoPic = Balance.Data.LogoPic;
                // Uses the same decimal-comma-to-dot formatting as transaction amounts, so 50
                // becomes "50.00".
                AvaliableBalance.AvailableResponse = string.Format("{0:0.00}", Balance.Data.AvailableBalance).Replace(",", ".");
                IsDataForCurrenceBalance = true;
            }
            catch (ArgumentNullException)
            {
                _dialogService.ShowDialog(
                                     "MessagePopUPView",
                                      new MessageBuilder(
                                MessageType.Error,
                               "",
                            GeneralMessagesResource.ErrorBalance,
                                       GeneralMessagesResource.Ok,
                                       null,
                                        Helpers.Action.None),
                                param =>
                                { });
            }
            catch (FeatureNotSupportedException)
            {
                _dialogService.ShowDialog(
                               "MessagePopUPView",
                                new MessageBuilder(
                          MessageType.Error,
                         "",
                      GeneralMessagesResource.ErrorBalance,
                                 GeneralMessagesResource.Ok,
                                 null,
                                  Helpers.Action.None),
                                param =>
                                { });
            }
            catch (Exception)
            {
                _dialogService.ShowDialog(
                             "MessagePopUPView",
                              new MessageBuilder(
                        MessageType.Error,
                       "",
                    GeneralMessagesResource.ErrorBalance,
                               GeneralMessagesResource.Ok,
                               null,
                                Helpers.Action.None),
                                param =>
                                { });
            }
        }

        /// <summary>
        /// Expression-bodied, so each read of the property builds a new command. The subject and
        /// the body both use the same resource text.
        /// </summary>
        public DelegateCommand EmailCustomerCommand => new DelegateCommand(async () =>
        {
            var message = new EmailMessage
            {
                Subject = _resourceManagerHelper.GetValue("QuestionTePaga"),
                Body = _resourceManagerHelper.GetValue("QuestionTePaga"),
                To = new List<string> { _resourceManagerHelper.GetValue("EmailIssueTePagaTo") }
            };
            // Xamarin.Essentials throws FeatureNotSupportedException when no email client is
            // available; the user is told so. The analytics event is logged only after the
            // composer opens successfully.
            try
            {
                await Email.ComposeAsync(message);
                _analyticsService.LogEvent("accessTepaUnavalilabe_email");
            }
            catch (FeatureNotSupportedException)
            {
                await _userDialogs.AlertAsync(GeneralMessagesResource.UnableToSendEmail, "", GeneralMessagesResource.Ok);
            }

        });

        /// <summary>
        /// Declared async void so the override can await. GetBalance finishes, including any error
        /// popup call, before transactions are fetched.
        /// </summary>
        public override async void OnAppearing()
        {
            base.OnAppearing();

            await GetBalance();
            await GetTransactions();
        }

        /// <summary>
        /// Ignores the parameters and starts navigating back without awaiting the result.
        /// </summary>
        public void Initialize(INavigationParameters parameters)
        {
            _navigationService.GoBackAsync();
        }
        #endregion
    }
}
