/*
 * Loads a single Moop record for the medical history screen as soon as the view model is built.
 * GetDataCommand asks the history service and keeps the first item of the result. On failure it
 * shows an alert and navigates back.
 */
using Acr.UserDialogs;
using Prism.Commands;
using Prism.Navigation;
using TelreRen.Contracts.Data;
using TelreRen.Contracts.General;
using TelreRen.Models;
using TelreRen.Models.Responses;
using TelreRen.Resources.Resx;
using System.Linq;

namespace TelreRen.ViewModels
{
    public class MoopPageViewModel : BaseViewModel
    {
        private readonly IMedicalServiceHistoryService _medicalServiceHistoryService;

        private Moop _moop;
        public Moop Moop
        {
            get => _moop;
            set
            {
                if (Equals(_moop, value))
                {
                    return;
                }
                _moop = value;
                OnPropertyChanged(nameof(Moop));
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MoopPageViewModel"/> class.
        /// </summary>
        /// <param name="navigationService">The navigation service.</param>  
        public MoopPageViewModel(INavigationService navigationService,
            IUserDialogs userDialogs, ICachingService cachingService,
            IMedicalServiceHistoryService medicalServiceHistoryService, IAnalyticsService analyticsService)
            : base(navigationService, userDialogs, cachingService, analyticsService)
        {
            _medicalServiceHistoryService = medicalServiceHistoryService;
            // Loading starts in the constructor, before any navigation parameters arrive; Execute
            // does not wait for the async body, so construction finishes while the request runs.
            GetDataCommand.Execute();
        }

        public DelegateCommand GetDataCommand
        {
            get
            {
                return new DelegateCommand(async () =>
                {
                    var result = await RunSafe(_medicalServiceHistoryService.GetMoop(), true, "Moop");

                    if (result.SuccessResult)
                    {
                        // An empty result list yields null, so the page binds to no record instead
                        // of failing.
                        Moop = result.Result.FirstOrDefault();                       
                    }
                    else
                    {
                        if (result.Errors?.Count() > 0)
                        {
                            await _userDialogs.AlertAsync(result.Errors.First(), GeneralMessagesResource.Error);
                        }
                        else
                        {
                            await _userDialogs.AlertAsync(GeneralMessagesResource.ErrorOcurredMessage, GeneralMessagesResource.ErrorOcurred);
                        }
                        // The alert is awaited first, so the page goes back only after the user
                        // dismisses it.
                        await _navigationService.GoBackAsync();
                    }
                });
            }
        }
        public override void OnAppearing()
        {
            base.OnAppearing();
            _analyticsService.SetScreenName("Medical History MOOP");
        }
    }
}
