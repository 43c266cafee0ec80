/*
 * View model for a page that shows the results of a claim-history search and lets the user share
 * them as a PDF report or open related pages. Initialize reads the claim result, the search
 * criteria and the claim-type options from the navigation parameters "Data", "DataSelected" and
 * "DataType", and groups the claims for display. The share command calls the history service with
 * those criteria, decodes the returned base64 PDF, saves it through the file service and opens the
 * system share sheet, showing an alert on any failure. The other commands navigate to the totals,
 * MoopPage and claim-detail pages. ShareCommand reads RecordSearch and ItemOptions, so it relies
 * on Initialize having received both parameters.
 */
using Acr.UserDialogs;
using Prism.Commands;
using Prism.Navigation;
using TelreRen.Contracts.Data;
using TelreRen.Contracts.General;
using TelreRen.Helpers;
using TelreRen.Helpers.Extensions;
using TelreRen.Models;
using TelreRen.Resources.Resx;
using TelreRen.Services.Data;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Essentials;

namespace TelreRen.ViewModels
{
    public class RecordResultPageViewModel : BaseViewModel
    {
        /// <summary>
        /// Service that builds the PDF report from the search criteria in ShareCommand.
        /// </summary>
        private readonly IMedicalServiceHistoryService _medicalServiceHistoryService;
        private readonly IFileService _fileService;
        /// <summary>
        /// Search criteria (period, claim types, member) that Initialize receives and ShareCommand
        /// sends back to the service.
        /// </summary>
        private RecordSearch _recordSearch;

        public RecordSearch RecordSearch
        {
            get => _recordSearch;
            set
            {
                // Setting an equal value returns early, so bindings are not notified again.
                if (Equals(_recordSearch, value))
                    return;
                _recordSearch = value;
                OnPropertyChanged();
            }
        }
        
        private ClaimResult _claimResult;

        public ClaimResult ClaimResult
        {
            get => _claimResult;
            set
            {
                if (Equals(_claimResult, value))
                    return;
                _claimResult = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Claims grouped by a string key, built in Initialize by the Group extension on
        /// ClaimResult.Claims.
        /// </summary>
        private ObservableCollection<Grouping<string, Claim>> _dataGrouped;

        public ObservableCollection<Grouping<string, Claim>> DataGrouped
        {
            get => _dataGrouped;
            set
            {
                if (Equals(DataGrouped, value)) return;
                _dataGrouped = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Claim-type options; ShareCommand only reads the ones whose Description is "1", "2" or
        /// "3".
        /// </summary>
        private ObservableCollection<ItemOption> _itemOptions;

        public ObservableCollection<ItemOption> ItemOptions
        {
            get => _itemOptions;
            set
            {
                if (Equals(ItemOptions, value))
                    return;
                _itemOptions = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Counts runs of GoToMemberTotalCommand in this view model instance.
        /// </summary>
        private int _countRecord;

        public int CountRecord
        {
            get => _countRecord;
            set
            {
                if (_countRecord == value)
                    return;
                _countRecord = value;
                OnPropertyChanged();
            }
        }

        public RecordResultPageViewModel(INavigationService navigationService,
            IFileService fileService,
            IUserDialogs userDialogs,
            ICachingService cachingService,
            IMedicalServiceHistoryService medicalServiceHistoryService,
            IAnalyticsService analyticsService)
            : base(navigationService, userDialogs, cachingService, analyticsService)
        {
            _fileService = fileService;
            _medicalServiceHistoryService = medicalServiceHistoryService;
        }

        /// <summary>
        /// Each read of the property builds a new command instance.
        /// </summary>
        public DelegateCommand ShareCommand
        {
            get
            {
                return new DelegateCommand(async () =>
                {
                    // Logs each option's IsSelected as text, for example "True", under the keys
                    // medical, dental and pharmacy.
                    _analyticsService.LogEvent("medical_history_download", new Dictionary<string, string> {
                        { "medical", $"{ItemOptions.FirstOrDefault(option => option.Description == "1").IsSelected}" },
                        { "dental", $"{ItemOptions.FirstOrDefault(option => option.Description == "2").IsSelected}" },
                        { "pharmacy", $"{ItemOptions.FirstOrDefault(option => option.Description == "3").IsSelected}" }
                    });

                    // The period bounds are formatted with ToAppFormt, the claim list is wrapped
                    // in ClaimTypesData, and the member's code identifies whose history is
                    // reported.
                    var response = await RunSafe(_medicalServiceHistoryService.GetReport(RecordSearch.StartPeriod.ToAppFormt(),
                        RecordSearch.EndPeriod.ToAppFormt(),
                        new ClaimTypesData(RecordSearch.Claims),
                        RecordSearch.MemberSelected.Code));

                    if (response.SuccessResult)
                    {
                        // The report arrives base64-encoded and is decoded to bytes before saving.
                        // A null or empty path means no file was written, so the user is alerted
                        // instead of the share sheet opening.
                        var path = _fileService.DownloadAndSaveFromByte(
                            System.Convert.FromBase64String(response.Result.ReportPDFBase64), GeneralMessagesResource.Record, ".pdf");
                        if (!string.IsNullOrEmpty(path))
                        {
                            await Share.RequestAsync(new ShareFileRequest
                            {
                                Title = GeneralMessagesResource.Record,
                                File = new ShareFile(path)
                            });
                        }
                        else
                        {
                            await _userDialogs.AlertAsync(GeneralMessagesResource.UnableToShare);
                        }
                    }
                    else
                    {
                        // Shows the first server error message if there is one, otherwise a
                        // generic error.
                        if (response.Errors.FirstOrDefault() is var mesage && mesage != null)
                        {
                            await _userDialogs.AlertAsync(mesage,
                                title: GeneralMessagesResource.Error);
                        }
                        else
                        {
                            await _userDialogs.AlertAsync(GeneralMessagesResource.ErrorOcurredMessage,
                                title: GeneralMessagesResource.ErrorOcurred);
                        }
                    }

                });
            }
        }

        public DelegateCommand GoToMemberTotalCommand
        {
            get
            {
                return new DelegateCommand(async () =>
                {
                    var navigationParameters = new NavigationParameters
                    {
                        { "Data", ClaimResult }
                    };
                    // The counter goes up before navigating. The preference is written only when
                    // the value is exactly 1, which is the first run in this instance.
                    CountRecord += 1;
                    await _navigationService.NavigateAsync("MemberTotalPage", navigationParameters);
                    _analyticsService.LogEvent("medical_history_totals");
                    if (CountRecord == 1)
                    {
                        Preferences.Set("CountRecordKey", CountRecord);
                    }
                });
            }
        }

        public DelegateCommand GoToMoopCommand
        {
            get
            {
                return new DelegateCommand(async () =>
                {
                    await _navigationService.NavigateAsync("MoopPage");
                    _analyticsService.LogEvent("medical_history_moop");
                });
            }
        }

        public DelegateCommand<Claim> ClaimSelectedCommand
        {
            get
            {
                return new DelegateCommand<Claim>(async param =>
                {
                    // The tapped claim is passed to the detail page under "Data".
                    var navigationParameters = new NavigationParameters
                    {
                        { "Data", param }
                    };
                    await _navigationService.NavigateAsync("ClaimDetailPage", navigationParameters);
                });
            }
        }

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            // Each key is optional. A key that is missing leaves its property unchanged.
            if (parameters.ContainsKey("Data"))
            {
                ClaimResult = (ClaimResult)parameters["Data"];
                DataGrouped = ClaimResult.Claims.Group();
            }
            if (parameters.ContainsKey("DataSelected"))
            {
                RecordSearch = (RecordSearch)parameters["DataSelected"];
            }
            if (parameters.ContainsKey("DataType"))
            {
                ItemOptions = (ObservableCollection<ItemOption>)parameters["DataType"];
            }
        }

        public override void OnAppearing()
        {
            base.OnAppearing();
            // Reports this screen's name to analytics each time the page appears.
            _analyticsService.SetScreenName("Medical History List");
        }
    }
}
