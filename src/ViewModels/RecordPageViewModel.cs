/*
 * View model for a medical history search page: it loads the user's members, lets the user pick a
 * member and toggle claim types, then runs a search and opens the results page. OnAppearing runs
 * GetDataCommand, which fills Members and makes sure one member is highlighted and stored in
 * RecordSearch.MemberSelected. SelectMemberCommand sends Members to a list page, and OnNavigatedTo
 * applies the member chosen there when the page is navigated back to. ClaimSelectedCommand toggles
 * options and keeps IsSearchEnabled in step with them. SearchCommand turns RecordSearch and the
 * selected options into a service call, then either navigates to the results or shows an alert.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Acr.UserDialogs;
using Prism.Commands;
using Prism.Navigation;
using TelreRen.Contracts.Data;
using TelreRen.Contracts.General;
using TelreRen.Helpers.Extensions;
using TelreRen.Models;
using TelreRen.Resources.Resx;
using TelreRen.Services.Data;
using GeneralMessagesResource = TelreRen.Resources.Resx.GeneralMessagesResource;

namespace TelreRen.ViewModels
{
    public class RecordPageViewModel : BaseViewModel
    {
        IMedicalServiceHistoryService _medicalServiceHistoryService;
        /// <summary>
        /// Search criteria shared by all commands; it is created here so the constructor can set
        /// StartPeriod on it.
        /// </summary>
        RecordSearch _recordSearch = new RecordSearch();
        ObservableCollection<IGeneralItem> _members;
        /// <summary>
        /// The second argument of each option is its Description, the code that SearchCommand
        /// matches ("1", "2", "3") and sends as claim types.
        /// </summary>
        ObservableCollection<ItemOption> _itemOptions = new ObservableCollection<ItemOption>
        {
            new ItemOption(GeneralMessagesResource.MedicalClaimType, "1"){ IsSelected=true   },
            new ItemOption(GeneralMessagesResource.DentalClaimType, "2"),
            new ItemOption(GeneralMessagesResource.PharmacyClaimType, "3"),
        };
        private ISettings _settings;
        private bool _isSearchEnabled = true;

        public RecordSearch RecordSearch
        {
            get
            {
                return _recordSearch;
            }
            set
            {
                if (Equals(_recordSearch, value))
                {
                    return;
                }
                _recordSearch = value;
                RaisePropertyChanged(nameof(RecordSearch));
            }
        }

        public ObservableCollection<IGeneralItem> Members
        {
            get
            {
                return _members;
            }
            set
            {
                if (Equals(Members, value))
                {
                    return;
                }
                _members = value;
                RaisePropertyChanged(nameof(Members));
            }
        }
        public bool IsSearchEnabled
        {
            get { return _isSearchEnabled; }
            set
            {
                if (_isSearchEnabled == value)
                {
                    return;
                }
                _isSearchEnabled = value;
                RaisePropertyChanged(nameof(IsSearchEnabled));
            }
        }



        public ObservableCollection<ItemOption> ItemOptions
        {
            get
            {
                return _itemOptions;
            }
            set
            {
                if (Equals(ItemOptions, value))
                {
                    return;
                }
                _itemOptions = value;
                RaisePropertyChanged(nameof(ItemOptions));
            }
        }

        public RecordPageViewModel(INavigationService navigationService, IUserDialogs userDialogs, ICachingService cachingService, IMedicalServiceHistoryService medicalServiceHistoryService, IAnalyticsService analyticsService, ISettings settings) : base(navigationService, userDialogs, cachingService, analyticsService)
        {
            _medicalServiceHistoryService = medicalServiceHistoryService;
            // The default start period is one month before now; EndPeriod is not set here.
            RecordSearch.StartPeriod = DateTime.Now.AddMonths(-1);
            _settings = settings;
        }

        /// <summary>
        /// Each read of this expression-bodied property builds a new command, so every Execute from
        /// OnAppearing runs on a fresh instance.
        /// </summary>
        public DelegateCommand GetDataCommand => new DelegateCommand(async () =>
        {
            // The second RunSafe argument is true only while Members is null or empty: null?.Count
            // > 0 is false, and negated gives true. It is true on the first load and false on
            // later reloads.
            var membersResponse = await RunSafe(_medicalServiceHistoryService.GetMembers(), !(Members?.Count > 0), "Members");
            if (membersResponse.SuccessResult && membersResponse.Result != null && membersResponse.Result.Any())
            {
                // A new collection replaces the old one on each load, so earlier IsSelected flags
                // are dropped and the next lines set a highlight again.
                Members = new ObservableCollection<IGeneralItem>(membersResponse.Result);
                IGeneralItem firstMember = Members.FirstOrDefault();
                // The member kept in MemberSelected stays highlighted on each reload; the first
                // member is highlighted when there is none yet.
                (Members.FirstOrDefault(item => item.Code == RecordSearch.MemberSelected?.Code) ?? firstMember).IsSelected = true;
                // A first load stores the first member, which must be a MemberCard for the cast to
                // succeed; later loads keep the stored member.
                RecordSearch.MemberSelected = RecordSearch.MemberSelected ?? (MemberCard)firstMember;
            }
            else
            {
                // Both a failed call and a successful call that returns no members reach this
                // branch; the first error is shown when there is one, otherwise a generic message.
                if (membersResponse.Errors?.Count() > 0)
                {
                    await _userDialogs.AlertAsync(membersResponse.Errors.First(), GeneralMessagesResource.Record);
                }
                else
                {
                    await _userDialogs.AlertAsync(GeneralMessagesResource.ErrorOcurredMessage, GeneralMessagesResource.ErrorOcurred);
                }
            }
        });


        public DelegateCommand SearchCommand => new DelegateCommand(async () =>
        {
            // Each claim type's IsSelected is logged as the string "True" or "False".
            _analyticsService.LogEvent("medical_history_search", new Dictionary<string, string>()
            {
                {"medical",$"{ItemOptions.FirstOrDefault(option => option.Description == "1").IsSelected}" },
                {"dental",$"{ItemOptions.FirstOrDefault(option => option.Description == "2").IsSelected}" },
                {"pharmacy",$"{ItemOptions.FirstOrDefault(option => option.Description == "3").IsSelected}" }
            });
            // Claims becomes the codes of the selected options, e.g. medical and pharmacy selected
            // gives ["1", "3"].
            RecordSearch.Claims = ItemOptions.Where(option => option.IsSelected).Select(option => option.Description).ToList();

            // With no member selected, the ?. operator passes a null member code.
            var result = await RunSafe(_medicalServiceHistoryService.SearchMedicalHistory(RecordSearch.StartPeriod.ToAppFormt(),
                                                                               RecordSearch.EndPeriod.ToAppFormt(),
                                                                               new ClaimTypesData(RecordSearch.Claims),
                                                                               RecordSearch.MemberSelected?.Code));
            // The results page opens only when at least one claim came back; it receives the
            // response, the current criteria and the option list.
            if (result.SuccessResult && result.Result != null && result.Result.Claims != null && result.Result.Claims.Count > 0)
            {
                var parameters = new NavigationParameters
                {
                    { "Data", result.Result },
                    { "DataSelected", RecordSearch },
                    { "DataType", ItemOptions }
                };
                await _navigationService.NavigateAsync("RecordResultPage", parameters);
            }
            else
            {

                // A failed call and an empty claim list both end here; when there are no errors
                // the message says no claims were found.
                if (result.Errors?.Count() > 0)
                {
                    await _userDialogs.AlertAsync(result.Errors.First(), GeneralMessagesResource.Record);
                }
                else
                {
                    await _userDialogs.AlertAsync(GeneralMessagesResource.NoClaimsFound, GeneralMessagesResource.Record);
                }
            }

        });

        public DelegateCommand<ItemOption> ClaimSelectedCommand => new DelegateCommand<ItemOption>(async (param) =>
        {
            param.IsSelected = !param.IsSelected;
            // Search stays enabled only while at least one claim type is selected; IsSearchEnabled
            // starts true, as medical starts selected.
            IsSearchEnabled = ItemOptions?.Count(option => option.IsSelected) > 0;

        });
        public DelegateCommand GoToMoopCommand => new DelegateCommand(async () =>
        {
            await _navigationService.NavigateAsync("MoopPage");
            // The event is logged only after the navigation call has finished.
            _analyticsService.LogEvent("medical_history_moop");
        });

        public DelegateCommand SelectMemberCommand => new DelegateCommand(async () =>
        {
            // The "Title" key sent here is one of the two keys that OnNavigatedTo needs before it
            // applies a selection.
            var result = new NavigationParameters
            {
                { "Title", $"{GeneralMessagesResource.SelectMember ?? ""}" },
                { "Data", Members}
            };
            await _navigationService.NavigateAsync(
            "ExtendedNavigationPage/SelectListElementPage",
                result, true);
        });

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // Only navigations that carry both "DataSelected" and "Title" change the member, so
            // other arrivals leave it alone.
            if (parameters.ContainsKey("DataSelected") && parameters.ContainsKey("Title"))
            {
                RecordSearch.MemberSelected = (MemberCard)parameters["DataSelected"];
                // Exactly one member is highlighted: the one whose Code matches the new selection.
                Members.ForEach(item => item.IsSelected = item.Code == RecordSearch.MemberSelected.Code);
            }
        }

        public override void OnAppearing()
        {
            base.OnAppearing();
            // Members reload on each appearance, and GetDataCommand highlights the stored
            // MemberSelected again instead of going back to the first member.
            GetDataCommand.Execute();
            _analyticsService.SetScreenName("Medical History");
        }
    }
}
