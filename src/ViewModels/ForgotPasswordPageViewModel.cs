/*
 * Checks an email typed on a forgot-password page and, if it passes, asks the account service to
 * reset the password, then shows the outcome in a message popup. The email rules are added in the
 * constructor, and the reset command checks them before any service call. The request goes through
 * the base class's RunSafe, and its response picks the popup. A success popup goes back a page
 * when it closes with the Ok parameter, while a failure shows the first returned error or a
 * generic message.
 */
using Prism.Commands;
using Prism.Navigation;
using Prism.Services.Dialogs;
using Acr.UserDialogs;
using TelreRen.Contracts.Data;
using TelreRen.Contracts.General;
using TelreRen.Helpers;
using TelreRen.Helpers.Validators;
using TelreRen.Helpers.Validators.Rules;
using TelreRen.Resources.Resx;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace TelreRen.ViewModels
{
    public class ForgotPasswordPageViewModel : BaseViewModel
    {
        private IDialogService _dialogService;
        private IAccountService _accountService;

        public ValidatableObject<string> Email { get => email; set { if (Equals (email, value)) return; email = value; RaisePropertyChanged (nameof (Email)); } }

        private ValidatableObject<string> email = new ValidatableObject<string> ();

        public ForgotPasswordPageViewModel (INavigationService navigationService, IDialogService dialogService, IUserDialogs userDialog, IAccountService accountService, ICachingService cachingService, IAnalyticsService analyticsService) : base (navigationService, userDialog, cachingService, analyticsService)
        {
            _dialogService = dialogService;
            _accountService = accountService;
            // The rules are added once here, so Email.Validate has both checks to run by the time
            // any command fires.
            AddValidationRules ();

        }
        public DelegateCommand ReserPasswordCommand
        {
            get
            {
                // A new command is built on every get and has no can-execute check, so it always
                // runs and relies on ValidateFields to stop bad input.
                return new DelegateCommand (async () =>
                {
                    await ValidateFields ();
                });
            }
        }

        private async Task ValidateFields ()
        {

            // When validation fails the method ends quietly and no request is sent.
            if (Email.Validate ())
            {
                await ForgotPassword ();

            }

        }

        private async Task ForgotPassword ()
        {
            // SuccessResult picks the branch: on success the server's Result.Message is shown,
            // otherwise the Errors list is used.
            var response = await RunSafe (_accountService.ForgotPassword (Email.Value));
            if (response.SuccessResult)
            {
                _dialogService.ShowDialog (
                                "MessagePopUPView",
                                new MessageBuilder (MessageType.Sucess, null, response.Result.Message, GeneralMessagesResource.Done),
                                async param =>
                                {
                                    //Returns to the Page
                                    if (param.Parameters.ContainsKey (GeneralMessagesResource.Ok))
                                    {
                                        // The page is left only when the popup returns a parameter
                                        // keyed by the Ok resource string, so any other close
                                        // keeps the user here.
                                        await _navigationService.GoBackAsync ();
                                    }
                                });

            }
            else
            {
                // FirstOrDefault gives null for an empty error list, which selects the generic
                // unable-to-reset message below.
                string message = response.Errors.FirstOrDefault ();
                if (message != null)
                {
                    _dialogService.ShowDialog (
                                    "MessagePopUPView",
                                    new MessageBuilder (MessageType.Error, null, message, GeneralMessagesResource.Done),
                                    param =>
                                    {
                                    });
                }
                else
                {
                    _dialogService.ShowDialog (
                                    "MessagePopUPView",
                                    new MessageBuilder (MessageType.Error, null, GeneralMessagesResource.UnableToResetPassword, GeneralMessagesResource.Done),
                                    param =>
                                    {
                                    });

                }


            }

        }
        private void AddValidationRules ()
        {
            // The required rule goes first and the email-format rule second.
            Email.Validations.Add (new IsNotNullOrEmptyRule<string>
            {
                ValidationMessage = GeneralMessagesResource.EmailRequired
            });
            Email.Validations.Add (new IsValidEmailRule<string>
            {
                ValidationMessage = GeneralMessagesResource.InvalidEmail
            });
        }



    }



}
