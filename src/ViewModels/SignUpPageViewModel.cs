/*
 * Runs a two-step registration form. Step 1 holds personal data and is checked first by local
 * rules and then by the account service through IsMemberAvailable; only when both pass does Step
 * move to 2. Step 2 holds email and password pairs, three security questions with answers and
 * acceptance of the terms, and OnSignUp sends them all to the account service as one Register
 * object. The constructor starts loading the security questions and attaches every validation
 * rule, which the IsStep1Valid and IsStep2Valid checks then run. A single SignUpCommand serves as
 * both the step 1 action and the final submit, choosing its branch by Step.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services.Dialogs;
using TelreRen.Contracts.Data;
using TelreRen.Contracts.General;
using TelreRen.Helpers.Extensions;
using TelreRen.Helpers.Validators;
using TelreRen.Helpers.Validators.Rules;
using TelreRen.Models;
using TelreRen.Models.Responses;
using TelreRen.Resources.Resx;
using TelreRen.Services.Data;

namespace TelreRen.ViewModels
{
	public class SignUpPageViewModel : BaseViewModel
	{
		private IResourceManagerHelper _resourceManagerHelper;
		private IQuestionService _questionService;
		private IAccountService _accountService;
		private IDialogService _dialogService;
		private ISettings _settings;

		ValidatableObject<string> _firstName = new ValidatableObject<string>();
		ValidatableObject<string> _initial = new ValidatableObject<string>();
		ValidatableObject<string> _lastName = new ValidatableObject<string>();
		/// <summary>
		/// The birthday starts at the date GetDefaultDate derives from the current time rather than
		/// DateTime's default.
		/// </summary>
		ValidatableObject<DateTime> _birthDay = new ValidatableObject<DateTime> { Value = DateTime.Now.GetDefaultDate() };
		ValidatableObject<string> _group = new ValidatableObject<string>();
		ValidatableObject<string> _contract = new ValidatableObject<string>();
		/// <summary>
		/// A pair carries its own rules for Item1 and Item2 plus pair-level rules such as the match
		/// check added in AddValidationRules.
		/// </summary>
		ValidatablePair<string> _email = new ValidatablePair<string>();
		ValidatablePair<string> _password = new ValidatablePair<string>();
		ValidatableObject<SecurityQuestion> _question1 = new ValidatableObject<SecurityQuestion>();
		ValidatableObject<SecurityQuestion> _question2 = new ValidatableObject<SecurityQuestion>();
		ValidatableObject<SecurityQuestion> _question3 = new ValidatableObject<SecurityQuestion>();
		ValidatableObject<string> _answer1 = new ValidatableObject<string>();
		ValidatableObject<string> _answer2 = new ValidatableObject<string>();
		ValidatableObject<string> _answer3 = new ValidatableObject<string>();
		ValidatableObject<bool> _termsAndConditionAccepted = new ValidatableObject<bool>();
		/// <summary>
		/// Gender has no validation rule and is not checked by IsStep1Valid; its Code goes to the
		/// service and its Param goes to analytics.
		/// </summary>
		TabOption _userGender;
		/// <summary>
		/// Holds 1 or 2 in normal use; SignUpCommand acts only on these two values, and
		/// BackStepCommand returns from 2 to 1.
		/// </summary>
		int _step = 1;
		ObservableCollection<SecurityQuestion> _securityQuestions;

		public ValidatableObject<string> FirstName
		{
			get => _firstName;
			set
			{
				if (Equals(FirstName, value))
					return;

				_firstName = value;
				RaisePropertyChanged(nameof(FirstName));
			}
		}

		public ValidatableObject<string> Initial
		{
			get => _initial;
			set
			{
				if (Equals(Initial, value))
					return;

				_initial = value;
				RaisePropertyChanged(nameof(Initial));
			}
		}

		public ValidatableObject<string> LastName
		{
			get => _lastName;
			set
			{
				if (Equals(LastName, value))
					return;

				_lastName = value;
				RaisePropertyChanged(nameof(LastName));
			}
		}

		public ValidatableObject<DateTime> BirthDay
		{
			get => _birthDay;
			set
			{
				if (Equals(BirthDay, value))
					return;

				_birthDay = value;
				RaisePropertyChanged(nameof(BirthDay));
			}
		}

		public TabOption UserGender
		{
			get => _userGender;
			set
			{
				if (Equals(_userGender, value))
					return;

				_userGender = value;
				RaisePropertyChanged(nameof(UserGender));
			}
		}

		public ValidatableObject<string> Group
		{
			get => _group;
			set
			{
				if (Equals(Group, value))
					return;

				_group = value;
				RaisePropertyChanged(nameof(Group));
			}
		}

		public ValidatableObject<string> Contract
		{
			get => _contract;
			set
			{
				if (Equals(Contract, value))
					return;

				_contract = value;
				RaisePropertyChanged(nameof(Contract));
			}
		}

		public ValidatablePair<string> Email
		{
			get => _email;
			set
			{
				if (Equals(Email, value))
					return;

				_email = value;
				RaisePropertyChanged(nameof(Email));
			}
		}

		public ValidatablePair<string> Password
		{
			get => _password;
			set
			{
				if (Equals(Password, value))
					return;

                _password = value;
				RaisePropertyChanged(nameof(Password));
			}
		}

		public ValidatableObject<SecurityQuestion> Question1
		{
			get => _question1;
			set
			{
				if (Equals(Question1, value))
					return;

				_question1 = value;
				RaisePropertyChanged(nameof(Question1));
			}
		}

		public ValidatableObject<SecurityQuestion> Question2
		{
			get => _question2;
			set
			{
				if (Equals(Question2, value))
					return;

				_question2 = value;
				RaisePropertyChanged(nameof(Question2));
			}
		}

		public ValidatableObject<SecurityQuestion> Question3
		{
			get => _question3;
			set
			{
				if (Equals(Question3, value))
					return;

				_question3 = value;
				RaisePropertyChanged(nameof(Question3));
			}
		}

		public ValidatableObject<string> Answer1
		{
			get => _answer1;
			set
			{
				if (Equals(Answer1, value))
					return;

				_answer1 = value;
				RaisePropertyChanged(nameof(Answer1));
			}
		}

		public ValidatableObject<string> Answer2
		{
			get => _answer2;
			set
			{
				if (Equals(Answer2, value))
					return;

				_answer2 = value;
				RaisePropertyChanged(nameof(Answer2));
			}
		}

		public ValidatableObject<string> Answer3
		{
			get => _answer3;
			set
			{
				if (Equals(Answer3, value))
					return;

				_answer3 = value;
				RaisePropertyChanged(nameof(Answer3));
			}
		}

		public ValidatableObject<bool> TermsAndConditionAccepted
		{
			get => _termsAndConditionAccepted;
			set
			{
				if (Equals(TermsAndConditionAccepted, value))
					return;

				_termsAndConditionAccepted = value;
				RaisePropertyChanged(nameof(TermsAndConditionAccepted));
			}
		}

		public int Step
		{
			get => _step;
			set
			{
				if (_step == value)
					return;

				_step = value;
				// Each read of BackStepCommand builds a new command, so raising its name makes
				// bound views fetch a fresh instance whenever the step changes.
				RaisePropertyChanged(nameof(BackStepCommand));
				RaisePropertyChanged(nameof(Step));
			}
		}

		/// <summary>
		/// Looked up by resource key on every read, so it is not cached.
		/// </summary>
		public string SignUpTitle => _resourceManagerHelper.GetValue("RegistrationTitle");

		public ObservableCollection<SecurityQuestion> SecurityQuestions
		{
			get => _securityQuestions;
			set
			{
				if (Equals(SecurityQuestions, value))
					return;

				_securityQuestions = value;
				RaisePropertyChanged(nameof(SecurityQuestions));
			}
		}

		public SignUpPageViewModel(INavigationService navigationService, IUserDialogs userDialogs, IResourceManagerHelper resourceManagerHelper, IQuestionService questionService, IAccountService accountService, ICachingService cachingService, IDialogService dialogService, ISettings settings, IAnalyticsService analyticsService)
			: base(navigationService, userDialogs, cachingService, analyticsService)
		{
			_resourceManagerHelper = resourceManagerHelper;
			_accountService = accountService;
			_questionService = questionService;
			_dialogService = dialogService;
			_settings = settings;

			// The command's lambda is async, so Execute only starts the question load; the
			// constructor goes on to AddValidationRules without waiting for the result.
			GetSecurityQuestionsCommand.Execute();
			AddValidationRules();
		}

		/// <summary>
		/// Fetches the terms through RunSafe and, on success, passes them to TermsAndConditionPage
		/// under the navigation key "Data"; on failure the user gets an error alert and stays on
		/// this page.
		/// </summary>
		public DelegateCommand OpenTermsAndConditionCommand => new DelegateCommand(async () =>
		{
			_analyticsService.LogEvent("registration_terms_and_conditions");
			Response<TermsAndConditions> result = await RunSafe(_accountService.GetTermsAndConditions(), true, "TermsAndConditions");

			if (result.SuccessResult)
				await _navigationService.NavigateAsync("TermsAndConditionPage", new NavigationParameters { {"Data", result.Result } });
			else
				await _userDialogs.AlertAsync(GeneralMessagesResource.ErrorGettingTermsAndConditions, GeneralMessagesResource.Error);
		});

		/// <summary>
		/// On success the whole collection is replaced rather than filled, so the setter raises
		/// SecurityQuestions and pickers rebind to the new list.
		/// </summary>
		public DelegateCommand GetSecurityQuestionsCommand => new DelegateCommand(async () =>
		{
			Response<List<SecurityQuestion>> result = await RunSafe(_questionService.GetQuestions(), false, "Questions");

			if (result.SuccessResult)
				SecurityQuestions = new ObservableCollection<SecurityQuestion>(result.Result);
			else
				await _userDialogs.AlertAsync(GeneralMessagesResource.ErrorGettingSecurityQuestion, GeneralMessagesResource.Error);
		});

		/// <summary>
		/// Asks the account service whether the step 1 data (group, contract, names, formatted
		/// birth date, initial and gender code) can register. On failure it shows the first error
		/// the server returned, or a generic message when the error list is empty, and the alert is
		/// awaited before the flag is returned.
		/// </summary>
		private async Task<bool> IsMemberAvailable()
		{
			Response<SuccessReponse> isMemberAvailableResult = await RunSafe(_accountService.IsMemberAvailable(
				new IsMemberData(Group.Value, Contract.Value, FirstName.Value, LastName.Value, BirthDay.Value.ToSignUpFormt(), Initial.Value, UserGender.Code)), true, "");

			if (!isMemberAvailableResult.SuccessResult)
			{
				string error = isMemberAvailableResult.Errors.FirstOrDefault();

				if (error != null)
					await _userDialogs.AlertAsync(error, GeneralMessagesResource.SignUp);
				else
					await _userDialogs.AlertAsync(GeneralMessagesResource.ErrorOcurredMessage, GeneralMessagesResource.ErrorOcurred);
			}

			return isMemberAvailableResult.SuccessResult;
		}

		/// <summary>
		/// Moves back one step and sets the analytics screen name back to the personal information
		/// screen, mirroring what SignUpCommand sets when it moves forward.
		/// </summary>
		public DelegateCommand BackStepCommand => new DelegateCommand(() =>
		{
			Step--;
			_analyticsService.SetScreenName("Registration Personal Information");
		});

		/// <summary>
		/// With Step 1, valid local fields and an available member, Step becomes 2; if any local
		/// rule fails, nothing else runs and only the validation messages appear. With Step 2,
		/// every step 2 rule must pass before OnSignUp submits. Invalid input at either step leaves
		/// Step unchanged.
		/// </summary>
		public DelegateCommand SignUpCommand => new DelegateCommand(async () =>
		{
			if (Step == 1 && IsStep1Valid())
			{
				_analyticsService.LogEvent("registrationPersonalInformationNext");

				// The server check comes after the local rules, so no request is sent while any
				// step 1 field is invalid.
				if (await IsMemberAvailable())
				{
					Step++;

					_analyticsService.SetScreenName("Registration Credentials");
				}
			}
			else if (Step == 2 && IsStep2Valid())
			{
				await OnSignUp();
			}
		});

		/// <summary>
		/// Each Validate result is stored before combining so that every field runs its rules and
		/// shows its message; joining the calls with &amp;&amp; would stop at the first invalid
		/// field.
		/// </summary>
		private bool IsStep1Valid()
		{
			bool isFirstNameValid = FirstName.Validate();
			bool isLastNameValid = LastName.Validate();
			bool isBirthDayValid = BirthDay.Validate();
			bool isGroupValid = Group.Validate();
			bool isContractValid = Contract.Validate();

			return isFirstNameValid && isLastNameValid && isBirthDayValid && isGroupValid && isContractValid;
		}

		/// <summary>
		/// As in IsStep1Valid, every field is validated even after one fails, so all step 2 errors
		/// appear at once.
		/// </summary>
		private bool IsStep2Valid()
		{
			bool isEmailValid = Email.Validate();
			bool isPasswordValid = Password.Validate();
			bool isAnswer1Valid = Answer1.Validate();
			bool isAnswer2Valid = Answer2.Validate();
			bool isAnswer3Valid = Answer3.Validate();
			bool isQuestion1Valid = Question1.Validate();
			bool isQuestion2Valid = Question2.Validate();
			bool isQuestion3Valid = Question3.Validate();
			bool isTermsAccepted = TermsAndConditionAccepted.Validate();

			return isEmailValid && isPasswordValid && isAnswer1Valid && isAnswer2Valid && isAnswer3Valid && isTermsAccepted && isQuestion1Valid && isQuestion2Valid && isQuestion3Valid;
		}

		/// <summary>
		/// Reads Question1 to Question3 Value.Id without a null check, which depends on
		/// IsStep2Valid having run their not-empty rules first.
		/// </summary>
		private async Task OnSignUp()
		{
			Register register = new Register
			{
				GroupNumber = Group.Value,
				ContractNumber = Contract.Value,
				Name = FirstName.Value,
				LastName = LastName.Value,
				BirthDate = BirthDay.Value.ToSignUpFormt(),
				Initial = Initial.Value,
				UserGender = UserGender.Code,
				Email = Email.Item1.Value,
				EmailConfirm = Email.Item2.Value,
				Password = Password.Item1.Value,
				ConfirmPassword = Password.Item2.Value,
				QuestionOne = Answer1.Value,
				QuestionTwo = Answer2.Value,
				QuestionThree = Answer3.Value,
				QuestionSelectIndex1 = Question1.Value.Id,
				QuestionSelectIndex2 = Question2.Value.Id,
				QuestionSelectIndex3 = Question3.Value.Id,
				TermsAndConditions = TermsAndConditionAccepted.Value
			};

			// Logs the submit attempt with the gender parameter before the request, so attempts
			// are counted whether or not registration succeeds.
			_analyticsService.LogEvent("registration_submit", new Dictionary<string, string>
			{
				{"gender", UserGender.Param }
			});

			Response<SuccessReponse> registerResult = await RunSafe(_accountService.Register(register), true, "");

			if (!registerResult.SuccessResult)
			{
				// Same error handling as IsMemberAvailable: the first server error if there is
				// one, otherwise a generic message.
				string error = registerResult.Errors.FirstOrDefault();

				if (error != null)
					await _userDialogs.AlertAsync(error, GeneralMessagesResource.SignUp);
				else
					await _userDialogs.AlertAsync(GeneralMessagesResource.ErrorOcurredMessage, GeneralMessagesResource.ErrorOcurred);
			}
			else
			{
				_analyticsService.LogEvent("registration_confirmation");

                // The entered email is stored in settings only after a successful registration.
                _settings.SaveSignUpCredentials(Email.Item1.Value);

                await _userDialogs.AlertAsync(GeneralMessagesResource.RegistrationDescription, GeneralMessagesResource.RegistrationTitle, GeneralMessagesResource.Done);
				// The confirmation alert is awaited first, so the page goes back only after the
				// user dismisses it.
				await _navigationService.GoBackAsync();
			}
		}


		/// <summary>
		/// Appends rules to each field's Validations list; each call adds another copy, so it is
		/// called once, from the constructor.
		/// </summary>
		public void AddValidationRules()
		{
			_firstName.Validations.Add(new IsNotNullOrEmptyRule<string>
			{
				ValidationMessage = GeneralMessagesResource.Required
			});

			_lastName.Validations.Add(new IsNotNullOrEmptyRule<string>
			{
				ValidationMessage = GeneralMessagesResource.Required
			});

			_birthDay.Validations.Add(new IsDateEmptyRule<DateTime>
			{
				ValidationMessage = GeneralMessagesResource.Required
			});


			// Group length is bounded by 4 and 6, so a 3-character group falls below the minimum
			// and a 7-character group exceeds the maximum.
			_group.Validations.Add(new IsLenghtValidRule<string>
			{
				ValidationMessage = GeneralMessagesResource.GroupLenghtValidation,
				MaximunLenght = 6,
				MinimunLenght = 4
			});

			// Contract gets a length rule of 10 to 11 characters and, below it, a separate
			// not-empty rule with the Required message.
			_contract.Validations.Add(new IsLenghtValidRule<string>
			{
				ValidationMessage = GeneralMessagesResource.ContractLenghtValidation,
				MaximunLenght = 11,
				MinimunLenght = 10
			});

			_contract.Validations.Add(new IsNotNullOrEmptyRule<string>
			{
				ValidationMessage = GeneralMessagesResource.Required
			});

			_email.Item1.Validations.Add(new IsNotNullOrEmptyRule<string>
			{
				ValidationMessage = GeneralMessagesResource.Required
			});

			// Only the first email carries the format rule; the confirmation needs just to be
			// non-empty, because the pair rule below requires it to match the first.
			_email.Item1.Validations.Add(new IsValidEmailRule<string>
			{
				ValidationMessage = GeneralMessagesResource.InvalidEmail
			});

			_email.Item2.Validations.Add(new IsNotNullOrEmptyRule<string>
			{
				ValidationMessage = GeneralMessagesResource.Required
			});

			// This rule is on the pair itself, not on either item, so a mismatch is reported by
			// the pair rather than by either field.
			_email.Validations.Add(new MatchPairValidationRule<string>
			{
				ValidationMessage = GeneralMessagesResource.EmailDontMatch
			});


			_password.Item1.Validations.Add(new IsNotNullOrEmptyRule<string>
			{
				ValidationMessage = GeneralMessagesResource.Required
			});

			// The password format rule applies to Item1 only; Item2 is tied to it through the pair
			// match rule below.
			_password.Item1.Validations.Add(new IsValidPasswordRule<string>
			{
				ValidationMessage = GeneralMessagesResource.IncorrectFormat
			});

			_password.Item2.Validations.Add(new IsNotNullOrEmptyRule<string>
			{
				ValidationMessage = GeneralMessagesResource.Required
			});

			_password.Validations.Add(new MatchPairValidationRule<string>
			{
				ValidationMessage = GeneralMessagesResource.PasswordDontMatch
			});


			// The security question rules use the SecurityQuestion type, so an unselected picker
			// (null value) fails Required.
			_question1.Validations.Add(new IsNotNullOrEmptyRule<SecurityQuestion>
			{
				ValidationMessage = GeneralMessagesResource.Required
			});

			_question2.Validations.Add(new IsNotNullOrEmptyRule<SecurityQuestion>
			{
				ValidationMessage = GeneralMessagesResource.Required
			});

			_question3.Validations.Add(new IsNotNullOrEmptyRule<SecurityQuestion>
			{
				ValidationMessage = GeneralMessagesResource.Required
			});


			_answer1.Validations.Add(new IsNotNullOrEmptyRule<string>
			{
				ValidationMessage = GeneralMessagesResource.Required
			});

			// Each answer must be non-empty and between 3 and 100 characters; the same pair of
			// rules repeats for all three answers.
			_answer1.Validations.Add(new IsLenghtValidRule<string>
			{
				MaximunLenght = 100,
				MinimunLenght = 3,
				ValidationMessage = GeneralMessagesResource.PasswordLengt
			});

			_answer2.Validations.Add(new IsNotNullOrEmptyRule<string>
			{
				ValidationMessage = GeneralMessagesResource.Required
			});

			_answer2.Validations.Add(new IsLenghtValidRule<string>
			{
				MaximunLenght = 100,
				MinimunLenght = 3,
				ValidationMessage = GeneralMessagesResource.PasswordLengt
			});

			_answer3.Validations.Add(new IsNotNullOrEmptyRule<string>
			{
				ValidationMessage = GeneralMessagesResource.Required
			});

			_answer3.Validations.Add(new IsLenghtValidRule<string>
			{
				MaximunLenght = 100,
				MinimunLenght = 3,
				ValidationMessage = GeneralMessagesResource.PasswordLengt
			});

			// The terms must be accepted, so false fails this rule and blocks step 2.
			_termsAndConditionAccepted.Validations.Add(new IsTrueRule<bool>
			{
				ValidationMessage = GeneralMessagesResource.AcceptTermsAndCondition
			});
		}

		/// <summary>
		/// Sets the analytics screen to the personal information screen each time the page appears,
		/// whatever the current step.
		/// </summary>
		public override void OnAppearing()
		{
			base.OnAppearing();
            _analyticsService.SetScreenName("Registration Personal Information");
		}
	}
}
