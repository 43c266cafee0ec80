/*
 * Lets the member replace the answers to three security questions. Construction adds the
 * validation rules and starts loading the question catalogue. Once the catalogue loads, the
 * member's current three questions are fetched and matched by Id to catalogue entries in Data.
 * Saving validates all three answers, copies them into Data alongside those questions and sends
 * Data to the question service, going back only when the server reports success.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Acr.UserDialogs;
using Prism.Commands;
using Prism.Navigation;
using TelreRen.Contracts.Data;
using TelreRen.Contracts.General;
using TelreRen.Helpers;
using TelreRen.Helpers.Validators;
using TelreRen.Helpers.Validators.Rules;
using TelreRen.Models;
using TelreRen.Resources.Resx;
using TelreRen.Services.Data;
using Xamarin.Essentials;

namespace TelreRen.ViewModels
{
    public class ChangeSecurityQuestionPageViewModel : BaseViewModel
    {
        private IQuestionService _questionService;
        #region Variables
        /// <summary>
        /// The three answers are bound separately, and each carries the rules added in
        /// AddValidationRules; their values reach Data only on save.
        /// </summary>
        public ValidatableObject<string> Answer1 { get => _answer1; set => SetProperty(ref _answer1, value); }
        public ValidatableObject<string> Answer2 { get => _answer2; set => SetProperty(ref _answer2, value); }
        public ValidatableObject<string> Answer3 { get => _answer3; set => SetProperty(ref _answer3, value); }
        private ValidatableObject<string> _answer1 = new ValidatableObject<string>();
        private ValidatableObject<string> _answer2 = new ValidatableObject<string>();
        private ValidatableObject<string> _answer3 = new ValidatableObject<string>();
        /// <summary>
        /// Holds the question objects matched from SecurityQuestions plus the answers, and is the
        /// single payload OnSaveCommand sends.
        /// </summary>
        public QAData Data { get => _data; set => SetProperty(ref _data, value); }
        private QAData _data = new QAData();
        ObservableCollection<SecurityQuestion> _securityQuestions;
        public ObservableCollection<SecurityQuestion> SecurityQuestions { get => _securityQuestions; set => SetProperty(ref _securityQuestions, value); }
        #endregion

        public ChangeSecurityQuestionPageViewModel(INavigationService navigationService, IUserDialogs userDialogs, ICachingService cachingService, IQuestionService questionService, IAnalyticsService analyticsService)
            : base(navigationService, userDialogs, cachingService, analyticsService)
        {
            _questionService = questionService;
            AddValidationRules();
            // Execute returns at the first await inside the async lambda, so the constructor
            // finishes before the questions arrive, and SecurityQuestions stays null until then.
            GetSecurityQuestionsCommand.Execute();
        }

        #region Validations

        /// <summary>
        /// Both rules apply to every answer: a value is required, and its length must fall within
        /// the 3 to 100 limits, so a two-character answer such as "ab" fails the second rule.
        /// </summary>
        public void AddValidationRules()
        {
            Answer1.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = GeneralMessagesResource.Required });            
            Answer1.Validations.Add(new IsLenghtValidRule<string> { MaximunLenght = 100, MinimunLenght = 3, ValidationMessage = GeneralMessagesResource.PasswordLengt });

            Answer2.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = GeneralMessagesResource.Required });            
            Answer2.Validations.Add(new IsLenghtValidRule<string> { MaximunLenght = 100, MinimunLenght = 3, ValidationMessage = GeneralMessagesResource.PasswordLengt });

            Answer3.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = GeneralMessagesResource.Required });
            Answer3.Validations.Add(new IsLenghtValidRule<string> { MaximunLenght = 100, MinimunLenght = 3, ValidationMessage = GeneralMessagesResource.PasswordLengt });
        }
        #endregion

        #region Commands
        /// <summary>
        /// Each read of this property builds a new command. Loading the user's current questions is
        /// chained from the success branch because the matching there searches SecurityQuestions,
        /// which would otherwise still be null.
        /// </summary>
        public DelegateCommand GetSecurityQuestionsCommand => new DelegateCommand(async () =>
        {
            var response = await RunSafe(_questionService.GetQuestions(), false, "Questions");
            if (response.SuccessResult)
            {
                SecurityQuestions = new ObservableCollection<SecurityQuestion>(response.Result);
                GetChangeSecurityQuestionCommand.Execute();
            }
            else
                await _userDialogs.AlertAsync(GeneralMessagesResource.ErrorGettingSecurityQuestion, GeneralMessagesResource.Error);
        });

        public DelegateCommand GetChangeSecurityQuestionCommand => new DelegateCommand(async () =>
        {
            var response = await RunSafe(_questionService.GetUserSecurityQuestions());
            // At least three user questions are needed, since indexes 0 to 2 are read; a null list
            // or a list of two falls to the error alert.
            if (response.SuccessResult && response.Result?.Count > 2)
            {
                // Matching by Id stores the catalogue's own instances in Data; an Id absent from
                // the catalogue leaves that question null.
                Data.Question1 = SecurityQuestions.FirstOrDefault(question => question.Id == response.Result[0].Id);
                Data.Question2 = SecurityQuestions.FirstOrDefault(question => question.Id == response.Result[1].Id);
                Data.Question3 = SecurityQuestions.FirstOrDefault(question => question.Id == response.Result[2].Id);
            }
            else
            {
                if (response.Errors?.Count() > 0)
                    await _userDialogs.AlertAsync(response.Errors.First(), GeneralMessagesResource.Record);
                else
                    await _userDialogs.AlertAsync(GeneralMessagesResource.ErrorOcurredMessage, GeneralMessagesResource.ErrorOcurred);
            }
        });

        public DelegateCommand OnSaveCommand => new DelegateCommand(async () =>
        {
            // Nothing is sent and no alert is shown while any answer fails; the failing fields
            // carry their own messages.
            if (AreFieldsValid())
            {
                Data.Answer1 = Answer1.Value;
                Data.Answer2 = Answer2.Value;
                Data.Answer3 = Answer3.Value;

                var response = await RunSafe(_questionService.UpdateUserSecurityAnswers(Data));
                if (response.SuccessResult)
                {
                    // The server's message is shown whether or not it reports success; on a false
                    // Success the page stays open so the member can try again.
                    await _userDialogs.AlertAsync(response.Result.Message, GeneralMessagesResource.ChangeSecurityQuestion);
                    if (response.Result.Success)
                        await _navigationService.GoBackAsync();
                }
                else
                {
                    if (response.Errors?.Count() > 0)
                        await _userDialogs.AlertAsync(response.Errors.First(), GeneralMessagesResource.Record);
                    else
                        await _userDialogs.AlertAsync(GeneralMessagesResource.ErrorOcurredMessage, GeneralMessagesResource.ErrorOcurred);
                }
            }
        });


        #endregion

        private bool AreFieldsValid()
        {
            // Each answer is validated into its own variable so all three checks run and set their
            // messages; a single && chain would stop at the first failure and leave later fields
            // unflagged.
            bool isAnswer1Valid = Answer1.Validate();
            bool isAnswer2Valid = Answer2.Validate();
            bool isAnswer3Valid = Answer3.Validate();

            return (isAnswer1Valid && isAnswer2Valid && isAnswer3Valid);
        }

        public override void OnAppearing()
        {
            base.OnAppearing();
            _analyticsService.SetScreenName("Update Security Questions");
        }
    }
}
