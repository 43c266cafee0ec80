using Acr.UserDialogs;
using Prism.Navigation;
using TelreRen.Contracts.Data;
using TelreRen.Contracts.General;
using TelreRen.Models;

namespace TelreRen.ViewModels
{
    /// <summary>
    /// Claim DetailPage ViewModel.
    /// </summary>
    public class ClaimDetailPageViewModel : BaseViewModel
    {
        /// <summary>
        /// Variables
        /// </summary>
        #region Variables
        public Claim Claim { get => _claim; set => SetProperty(ref _claim, value); }
        Claim _claim;
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="ClaimDetailPageViewModel"/> class
        /// Constructor
        /// </summary>
        /// <param name="navigationService">Navigation service.</param>
        /// <param name="userDialogs">User dialogs.</param>
        /// <param name="cachingService">Caching Service.</param>
        public ClaimDetailPageViewModel(INavigationService navigationService, IUserDialogs userDialogs, ICachingService cachingService, IAnalyticsService analyticsService)
            : base(navigationService, userDialogs, cachingService, analyticsService)
        {
        }

        /// <summary>
        /// Initialize view
        /// </summary>
        /// <param name="parameters"></param>
        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            // Claim stays null when no "Data" parameter is passed. The value must be a Claim, or
            // the cast throws.
            if (parameters.ContainsKey("Data"))
                Claim = (Claim)parameters["Data"];
        }

        public override void OnAppearing()
        {
            base.OnAppearing();
            // Reported under this screen name for analytics.
            _analyticsService.SetScreenName("Medical History Detail");
        }

    }
}
