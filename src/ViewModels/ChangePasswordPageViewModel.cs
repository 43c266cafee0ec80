/*
 * Builds the change-password page's state: the current password and a pair of new-password fields,
 * each holding its own validation rules. The constructor attaches those rules once, through
 * AddValidationRulesCommand, to the instances created by the field initializers. When the user
 * saves, both fields are validated together. Only if they pass is a ChangePassword request sent
 * through the account service. The outcome is shown in an alert, and the page navigates back only
 * when the server's result reports success.
 */
using System;
using System.Linq;
using Acr.UserDialogs;
using Prism.Commands;
using Prism.Navigation;
using TelreRen.Contracts.Data;
using TelreRen.Contracts.General;
using TelreRen.Helpers;
using TelreRen.Helpers.Validators;
using TelreRen.Helpers.Validators.Rules;
using TelreRen.Resources.Resx;
using TelreRen.Services.Data;
using TelreRen.Models.Responses;
using TelreRen.Models;

namespace TelreRen.ViewModels
{
    /// <summary>
    /// Change password page view model.
    /// </summary>
    public class ChangePasswordPageViewModel : BaseViewModel
    {
        /// <summary>
        /// Used only by OnSaveCommand, to submit the password change.
        /// </summary>
        private IAccountService _accountService;

        /// <summary>
        /// Item1 holds the new password and Item2 its confirmation; the instance is created here so
        /// the constructor has something to attach rules to.
        /// </summary>
        ValidatablePair<string> password = new ValidatablePair<string>();

        /// <summary>
        /// Gets or sets the password.
        /// </summary>
        /// <value>The password.</value>
        public ValidatablePair<string> Password
        {
            get => password;
            set
            {
                // Assigning the instance already held returns early and raises no notifications.
                if (Equals(Password, value))
                    return;

                password = value;

                // This only notifies listeners that the command property changed; it does not
                // execute it, so no rules are added to the new instance here.
                RaisePropertyChanged(nameof(AddValidationRulesCommand));
                RaisePropertyChanged(nameof(Password));
            }
        }

        ValidatableObject<string> actualPassword = new ValidatableObject<string>();

        /// <summary>
        /// Gets or sets the actual password.
        /// </summary>
        /// <value>The actual password.</value>
        public ValidatableObject<string> ActualPassword
        {
            get => actualPassword;
            set
            {
                if (Equals(ActualPassword, value))
                    return;

                actualPassword = value;

                RaisePropertyChanged(nameof(AddValidationRulesCommand));
                RaisePropertyChanged(nameof(ActualPassword));
            }
        }

        /// <summary>
        /// Change password page view model constructor.
        /// </summary>
        /// <param name="navigationService">Navigation service.</param>
        /// <param name="userDialogs">User dialogs.</param>
        /// <param name="cachingService">Caching service.</param>
        /// <param name="accountService">Account service.</param>
        /// <param name="analyticsService">Analytics service.</param>
        public ChangePasswordPageViewModel(INavigationService navigationService,
                                           IUserDialogs userDialogs,
                                           ICachingService cachingService,
                                           IAccountService accountService,
                                           IAnalyticsService analyticsService
                                          ) : base(navigationService, userDialogs, cachingService, analyticsService)
        {
            _accountService = accountService;

            // Runs once during construction, after the field initializers, so the rules land on
            // the initial ActualPassword and Password instances.
            AddValidationRulesCommand.Execute();
        }

        /// <summary>
        /// OnSaveCommand action.
        /// </summary>
        /// <value>The on save command.</value>
        public DelegateCommand OnSaveCommand
        {
            get
            {
                return new DelegateCommand(async () =>
                {
                    // When validation fails, nothing is sent; the failing rules' messages are left
                    // on the fields for the view to show.
                    if (AreFieldsValid())
                    {
                        // The request takes, in order, the current password, the new password
                        // (Item1) and its confirmation (Item2).
                        Response<SuccessReponse> result = await RunSafe(_accountService.ChangePassword(new ChangePassword(ActualPassword.Value,
                                                                                                                          Password.Item1.Value,
                                                                                                                          Password.Item2.Value)));

                        // SuccessResult covers the call itself; whether the server accepted the
                        // change is a separate flag in result.Result.
                        if (result.SuccessResult)
                        {
                            // The server's message is shown whether or not it accepted the change,
                            // so a rejected change leaves the user on the page with that message.
                            await _userDialogs.AlertAsync(result.Result.Message, GeneralMessagesResource.ChangePassword);
                            if (result.Result.Success)
                            {
                                await _navigationService.GoBackAsync();
                            }
                        }
                        else
                        {
                            // Only the first error is shown; a null or empty error list falls back
                            // to the generic error text.
                            if (result.Errors != null && result.Errors.Count() > 0)
                            {
                                await _userDialogs.AlertAsync(result.Errors.First(), GeneralMessagesResource.ChangePassword);
                            }
                            else
                            {
                                await _userDialogs.AlertAsync(GeneralMessagesResource.ErrorOcurredMessage, GeneralMessagesResource.ErrorOcurred);
                            }
                        }

                    }
                });
            }
        }

        /// <summary>
        /// AreFields the valid.
        /// </summary>
        /// <returns><c>true</c>, if fields valid was ared, <c>false</c> otherwise.</returns>
        private bool AreFieldsValid()
        {
            // Both checks are evaluated before being combined, so every field shows its messages
            // at once instead of stopping at the first failure.
            bool isNewPasswordValid = Password.Validate();
            bool isCurrentPasswordValid = ActualPassword.Validate();

            // Example: an empty current password and mismatched new passwords gives false &&
            // false, and both fields still carry their messages.
            return isNewPasswordValid && isCurrentPasswordValid;
        }

        /// <summary>
        /// Gets the add validation rules command.
        /// </summary>
        /// <value>The add validation rules command.</value>
        public DelegateCommand AddValidationRulesCommand => new DelegateCommand(() =>
        {
            // The current password gets only a required rule.
            ActualPassword.Validations.Add(new IsNotNullOrEmptyRule<string>
            {
                ValidationMessage = GeneralMessagesResource.Required
            });

            // The new password must be non-empty and also pass the format rule added next.
            Password.Item1.Validations.Add(new IsNotNullOrEmptyRule<string>
            {
                ValidationMessage = GeneralMessagesResource.Required
            });

            Password.Item1.Validations.Add(new IsValidPasswordRule<string>()
            {
                ValidationMessage = GeneralMessagesResource.IncorrectFormat
            });

            // The confirmation gets only a required rule here; its match with Item1 is checked by
            // the pair-level rule below.
            Password.Item2.Validations.Add(new IsNotNullOrEmptyRule<string>
            {
                ValidationMessage = GeneralMessagesResource.Required
            });

            // This rule sits on the pair rather than on either item, and it reports
            // PasswordDontMatch.
            Password.Validations.Add(new MatchPairValidationRule<string>()
            {
                ValidationMessage = GeneralMessagesResource.PasswordDontMatch
            });
        });

        /// <summary>
        /// Raises when the view model appears
        /// </summary>
        public override void OnAppearing()
        {
            base.OnAppearing();

            // Tags the analytics screen as "Update Password" each time the page appears.
            _analyticsService.SetScreenName("Update Password");
        }
    }
}
