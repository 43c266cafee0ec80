/*
 * Shows one claim result handed in by the previous page; it loads nothing itself and only logs its
 * screen name when shown.
 */
using Acr.UserDialogs;
using Prism.Services.Dialogs;
using TelreRen.Contracts.Data;
using TelreRen.Contracts.General;
using TelreRen.Helpers;
using TelreRen.Helpers.Validators;
using TelreRen.Models;
using TelreRen.Models.Responses;
using TelreRen.Resources.Resx;
using Xamarin.Essentials;
using Prism.Commands;
using Prism.Navigation;

namespace TelreRen.ViewModels
{
    public class MemberTotalPageViewModel : BaseViewModel
    {
        private ClaimResult _data;
        /// <summary>
        /// Set from Initialize; the setter skips the notification when the same object is assigned
        /// again.
        /// </summary>
        public ClaimResult Data
        {
            get
            {
                return _data;
            }
            set
            {
                if (Equals(_data, value))
                {
                    return;
                }
                _data = value;
                OnPropertyChanged(nameof(Data));
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MemberTotalPageViewModel"/> class.
        /// </summary>
        /// <param name="navigationService">The navigation service.</param>  
        public MemberTotalPageViewModel(INavigationService navigationService,
            IUserDialogs userDialogs, ICachingService cachingService, IAnalyticsService analyticsService)
            : base(navigationService, userDialogs, cachingService, analyticsService)
        {
            
        }

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);

            if (parameters.ContainsKey("Data"))
            {
                // The cast throws if the caller passes something other than a ClaimResult; without
                // the key, Data stays null.
                Data = (ClaimResult) parameters["Data"];
            }
        }
        public override void OnAppearing()
        {
            base.OnAppearing();
            _analyticsService.SetScreenName("Medical History Totals");
        }
    }
}
