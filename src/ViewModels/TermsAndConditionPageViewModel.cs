/*
 * Fetches the terms and conditions text when the view model is built and exposes it as
 * ContentSource. The constructor executes GetDataCommand, which awaits the account service through
 * RunSafe. On success the command stores the returned message and logs an analytics event; on
 * failure it may show a generic error alert.
 */
using System;
using System.Linq;
using Acr.UserDialogs;
using Prism.Commands;
using Prism.Navigation;
using TelreRen.Contracts.Data;
using TelreRen.Contracts.General;
using TelreRen.Extensions;
using TelreRen.Models;
using TelreRen.Resources.Resx;
using TelreRen.Helpers;
using Prism.Services;

namespace TelreRen.ViewModels
{
    public class TermsAndConditionPageViewModel : BaseViewModel
    {

		#region TermsAndConditionsPageViewModel Fields
		private string _contentSource;
        private IAccountService _accountService;
        #endregion

        #region TermsAndConditionsPageViewModel Properties
        public string ContentSource
        {
            get { return _contentSource; }
            set
            {
                // Ordinal comparison, so a change in letter case alone still counts as new content
                // and raises a notice.
                if (string.Equals(_contentSource, value, StringComparison.Ordinal))
                {
                    return;
                }

                _contentSource = value;
                RaisePropertyChanged(nameof(ContentSource));
            }
        } 
        #endregion

        #region TermsAndConditionsPageViewModel Constructors
        public TermsAndConditionPageViewModel(INavigationService navigationService, IUserDialogs userDialogs, ICachingService cachingService, IAccountService accountService, IAnalyticsService analyticsService)
			: base(navigationService, userDialogs, cachingService, analyticsService)
        {
            _accountService = accountService;
            // The command's async lambda runs until its first await, and the constructor returns
            // without waiting. ContentSource is filled later, and its setter then notifies the
            // view.
            GetDataCommand.Execute();
        }

        #endregion

        #region TermsAndConditionsPageViewModel Commands
        /// <summary>
        /// Each read of the property builds a new command instance.
        /// </summary>
        public DelegateCommand GetDataCommand => new DelegateCommand(async () =>
          {
              var result = await RunSafe(_accountService.GetTermsAndConditions(), true, "TermsAndConditions");

              if (result.SuccessResult)
              {
                  ContentSource = result.Result.Message;
                  _analyticsService.LogEvent("registration_terms_and_conditions");
              }
              else
              {
                  // The alert appears only when Errors holds a non-null first entry, so a null or
                  // empty Errors list shows nothing. The alert text is a fixed resource message,
                  // not the returned error.
                  var resultMessage = result.Errors?.FirstOrDefault();
                  if (resultMessage != null)
                  {
                      await _userDialogs.AlertAsync(GeneralMessagesResource.ErrorGettingTermsAndConditions, GeneralMessagesResource.Error);
                  }
              }
          });

		#endregion

	}
}
