/*
 * Lists hospitals either grouped by city or sorted by distance from the device, filters them by a
 * search text and opens a detail page for the chosen one. Setting ItemSelected runs
 * GetDataCommand, which picks the city or distance loader by tab name; these fill DataGrouped or
 * Data respectively. FilteredData and FilteredGroupedData are recomputed from those sources and
 * SearchText on every read, so the setters of all three raise change notices for them. The
 * distance loader needs location permission and falls back to the city tab when the user declines
 * to open settings. OnAppearing reloads the current tab each time the page shows.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using Prism.AppModel;
using Prism.Commands;
using Prism.Navigation;
using TelreRen.Contracts.Data;
using TelreRen.Contracts.General;
using TelreRen.Helpers;
using TelreRen.Helpers.Extensions;
using TelreRen.Models;
using TelreRen.Resources.Resx;
using TelreRen.Services.Data;
using Xamarin.Essentials;
using Xamarin.Essentials.Interfaces;

namespace TelreRen.ViewModels
{
    public class HospitalsPageViewModel : BaseViewModel, INavigatedAware, IPageLifecycleAware
    {
        private IHospitalsService _hospitalsService;
        private ISettings _settings;
        private IGeolocation _geolocation;
        /// <summary>
        /// Both lists start empty rather than null, so the filters and the count checks in the
        /// loaders have a collection to work on.
        /// </summary>
        private ObservableCollection<Hospital> _data = new ObservableCollection<Hospital>();
        private ObservableCollection<Grouping<string, Hospital>> _dataGrouped = new ObservableCollection<Grouping<string, Hospital>>();
        private string _searchText;
        private bool _showHospitalsErrors;
        private List<TabOption> _tabOptions;
        public TabOption _itemSelected;
        /// <summary>
        /// False until the first OnAppearing and never set back to false here, so tab changes made
        /// before the page first appears log no analytics events.
        /// </summary>
        private bool _isViewVisible = false;
        private Hospital _dataItemSelected;

        public HospitalsPageViewModel(
            INavigationService navigationService,
            IHospitalsService hospitalsService,
            IGeolocation geolocation,
            ICachingService cachingService,
            IUserDialogs userDialogs,
            IAnalyticsService analyticsService,

            ISettings settings
            ) : base(navigationService, userDialogs, cachingService, analyticsService)
        {
            _settings = settings;
            _hospitalsService = hospitalsService;
            _geolocation = geolocation;
            // ByCity is marked IsSelected, but ItemSelected stays null, so GetDataCommand loads
            // nothing until a tab is assigned to it.
            TabOptions = GetDefaultTabOptions();
        }

        public ObservableCollection<Hospital> Data
        {
            get => _data;
            set
            {
                if (Equals(Data, value))
                {
                    return;
                }

                _data = value;
                // FilteredData has no field of its own, so bindings see new data only through this
                // notice.
                RaisePropertyChanged(nameof(FilteredData));
                RaisePropertyChanged(nameof(Data));
            }
        }

        public ObservableCollection<Grouping<string, Hospital>> DataGrouped
        {
            get => _dataGrouped;
            set
            {
                if (Equals(DataGrouped, value))
                {
                    return;
                }

                _dataGrouped = value;
                RaisePropertyChanged(nameof(FilteredGroupedData));
                RaisePropertyChanged(nameof(DataGrouped));
            }
        }

        public ObservableCollection<Hospital> FilteredData
        {
            get 
            {
                if (!string.IsNullOrEmpty(SearchText))
                {
                    // Matching is a case-insensitive substring test, e.g. "gen" matches "General
                    // Hospital"; each read returns a new collection.
                    return new ObservableCollection<Hospital>(Data?.Where((s) => s.Name.ToLower().Contains(SearchText.ToLower())));
                }
                return Data;
            }
        }

        public ObservableCollection<Grouping<string, Hospital>> FilteredGroupedData
        {
            get 
            {
                if (!string.IsNullOrEmpty(SearchText))
                {
                    // Filters inside each group and then drops groups left empty, e.g. "mercy"
                    // over Austin{Mercy, St. Luke} and Dallas{Baylor} leaves only Austin{Mercy}.
                    return new ObservableCollection<Grouping<string, Hospital>>(DataGrouped?.Select(s => new Grouping<string, Hospital>(s.Key, s.Where(a => a.Name.ToLower().Contains(SearchText.ToLower())))).Where(w => w.Any()));
                }
                return DataGrouped;
            }
        }

        public string SearchText
        {
            get => _searchText;
            set
            {
                // Ordinal comparison treats null and "" as different values, though both show
                // unfiltered data because the getters test IsNullOrEmpty.
                if (string.Equals(_searchText, value, StringComparison.Ordinal))
                {
                    return;
                }
                _searchText = value;
                RaisePropertyChanged(nameof(FilteredData));
                RaisePropertyChanged(nameof(FilteredGroupedData));
                RaisePropertyChanged(nameof(SearchText));
            }
        }

        public bool ShowHospitalsErrors
        {
            get => _showHospitalsErrors;
            set
            {
                if (_showHospitalsErrors == value)
                {
                    return;
                }
                _showHospitalsErrors = value;
                RaisePropertyChanged(nameof(ShowHospitalsErrors));
            }
        }

        public List<TabOption> TabOptions
        {
            get => _tabOptions;
            set
            {
                if (Equals(TabOptions, value))
                {
                    return;
                }
                _tabOptions = value;
                RaisePropertyChanged(nameof(TabOptions));
            }
        }

        public TabOption ItemSelected
        {
            get => _itemSelected;
            set
            {
                if (Equals(_itemSelected, value))
                {
                    return;
                }
                _itemSelected = value;
                RaisePropertyChanged(nameof(GetDataCommand));
                RaisePropertyChanged(nameof(ItemSelected));

                // Analytics events fire only once the page has appeared, so selections made during
                // setup are not logged.
                if(_isViewVisible && _itemSelected?.Name == GeneralMessagesResource.ByCity)
                {
                    _analyticsService.LogEvent("hospital_by_city");
                }

                if (_isViewVisible && _itemSelected?.Name == GeneralMessagesResource.ByDistance)
                {
                    _analyticsService.LogEvent("hospital_by_distance");
                }
                // A null selection only clears the tab; any other new value reloads data for it.
                if (value != null)
                    this.GetDataCommand.Execute();
            }
        }

        public Hospital DataItemSelected
        {
            get => _dataItemSelected;
            set
            {
                if (Equals(_dataItemSelected, value))
                {
                    return;
                }
                _dataItemSelected = value;
                RaisePropertyChanged(nameof(DataItemSelected));
                // After starting navigation the selection is cleared and announced again, so the
                // list deselects and tapping the same hospital later counts as a change; Execute
                // returns before the asynchronous navigation finishes.
                if (_dataItemSelected != null)
                {
                    SelectItemCommand.Execute(_dataItemSelected);
                    _dataItemSelected = null;
                    RaisePropertyChanged(nameof(DataItemSelected));
                }
            }
        }

        public DelegateCommand<Hospital> SelectItemCommand => new DelegateCommand<Hospital>(async (Hospital obj) =>
        {
            // The hospital travels under "Data", the key HospitalsDetailPageViewModel.Initialize
            // reads.
            await _navigationService.NavigateAsync("HospitalsDetailPage", ("Data", obj));
            return;
        });

        public DelegateCommand GetDataCommand => new DelegateCommand(() =>
        {
            // Dispatch compares the localized tab name, so a null selection or any other name
            // loads nothing.
            if (ItemSelected?.Name == GeneralMessagesResource.ByCity)
            {
                this.GetDataByCityCommand.Execute();
            }
            else if (ItemSelected?.Name == GeneralMessagesResource.ByDistance)
            {
                this.GetDataByDistanceCommand.Execute();
            }
        });

        public DelegateCommand GetDataByCityCommand => new DelegateCommand(async () =>
        {
            // The second argument is true only while no grouped data has been loaded yet.
            var response = await this.RunSafe(_hospitalsService.GetAll(), !(DataGrouped?.Count > 0), "Hospitals");
            if (response.SuccessResult && response.Result != null)
            {
                // Replacing the whole collection raises notices for DataGrouped and
                // FilteredGroupedData.
                DataGrouped = HospitalsExtension.Group(response.Result);
                ShowHospitalsErrors = false;
            }
            else
            {
                // The error flag is set on failure; a successful call with a null result clears it.
                ShowHospitalsErrors = !response.SuccessResult;
            }
        });

        public DelegateCommand GetDataByDistanceCommand => new DelegateCommand(async () =>
        {
            //Permission to enable GeoLocation
            if (await CheckPermission())
            {
                // Same fetch as the city tab; the flag here depends on the flat Data list instead.
                var response = await this.RunSafe(_hospitalsService.GetAll(), !(Data?.Count > 0), "Hospitals");
                if (response.SuccessResult && response.Result != null)
                {
                    // Location is requested only after a successful fetch; if it is null, no
                    // distances are added and the sort uses whatever Distance values the hospitals
                    // already hold.
                    var mylocation = await GetLocation();
                    if (mylocation != null)
                    {
                        response.Result.AddingDistance(mylocation.Latitude, mylocation.Longitude);
                    }
                    //using LINQ to order the Hospitals by distance proximity O(NLogN)
                    Data = new ObservableCollection<Hospital>(response.Result.OrderBy(hospital => hospital.Distance));
                }
                // Runs for every outcome of the fetch, so success with a null result clears the
                // flag without touching Data.
                ShowHospitalsErrors = !response.SuccessResult;
            }
            else
            {
                // Reached when permission is not granted even after asking; choosing Open Settings
                // leaves the distance tab selected with no data loaded.
                var result = await _userDialogs.ConfirmAsync(GeneralMessagesResource.LocationPermissionError, GeneralMessagesResource.Hospitals, GeneralMessagesResource.OpenSettings, GeneralMessagesResource.Cancel);
                if (result)
                {
                    AppInfo.ShowSettingsUI();
                }
                else
                {
                    //Reset ItemSelected to byCity
                    TabOptions = GetDefaultTabOptions();
                    // Picking from the rebuilt list makes ItemSelected a newly created object, so
                    // its setter proceeds and loads city data.
                    ItemSelected = TabOptions.FirstOrDefault(item => item.Name == GeneralMessagesResource.ByCity);
                }
            }
        });

        private async Task<Location> GetLocation()
        {
            try
            {
                // A cached position is tried first; a fresh medium-accuracy fix with a 30-second
                // timeout is requested only when none exists.
                var location = await _geolocation.GetLastKnownLocationAsync();
                if (location == null)
                {
                    var request = new GeolocationRequest(GeolocationAccuracy.Medium, TimeSpan.FromSeconds(30));
                    location = await Geolocation.GetLocationAsync(request);
                }
                return location;
            }
            catch (FeatureNotSupportedException fnsEx)
            {
                // Handle not supported on device exception
            }
            catch (FeatureNotEnabledException fneEx)
            {
                // Handle not enabled on device exception
            }
            catch (PermissionException pEx)
            {
                // Handle permission exception
            }
            catch (Exception ex)
            {
                // Unable to get location
            }

            // Every caught failure ends here, so callers get null instead of an exception.
            return null;
        }

        public override void OnAppearing()
        {
            base.OnAppearing();
            // Reloads the selected tab on every appearance; the visibility flag is set last, after
            // this load and the screen name.
            GetDataCommand.Execute();
            _analyticsService.SetScreenName("Hospitals");
            _isViewVisible = true;
        }

        public async Task<bool> CheckPermission()
        {
            // The user is asked only if the current status is not Granted; e.g. Denied after the
            // request returns false.
            var status = await Permissions.CheckStatusAsync<Permissions.LocationWhenInUse>();
            if (status != PermissionStatus.Granted)
            {
                status = await Permissions.RequestAsync<Permissions.LocationWhenInUse>();
            }
            return status == PermissionStatus.Granted;
        }

        private List<TabOption> GetDefaultTabOptions()
        {
            // ByCity comes first and is the pre-selected option that the distance fallback also
            // returns to.
            return new List<TabOption> { new TabOption { Name = GeneralMessagesResource.ByCity, IsSelected = true }, new TabOption { Name = GeneralMessagesResource.ByDistance } };
        }
    }
}
