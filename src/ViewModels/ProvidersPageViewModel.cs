/*
 * Drives a provider search form with four cascading filters: network type, category, specialty and
 * town. GetItemOptions rebuilds the four ItemOption entries in that fixed order. UpdateFilter then
 * reloads the lists in the same order, each request using the codes chosen above it, and
 * UpdateSearch relies on indexes 1 to 3 matching this order. A pick returned from the selection
 * page arrives in OnNavigatedTo, which sets the value on the option and on SearchProvider, clears
 * the options below it and reloads. SearchCommand sends SearchProvider for page 1 and hands the
 * response and SearchProvider to the result page.
 */
using Prism.Commands;
using Prism.Navigation;
using TelreRen.Constants;
using TelreRen.Contracts.Data;
using TelreRen.Contracts.General;
using TelreRen.Models;
using TelreRen.Models.Responses;
using Acr.UserDialogs;
using TelreRen.Resources.Resx;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace TelreRen.ViewModels
{
    public class ProvidersPageViewModel : BaseViewModel
    {
        private readonly IResourceManagerHelper _resourceManagerHelper;
        private readonly IProviderDirectoryService _providerDirectoryService;
        /// <summary>
        /// Identifiers stored as each option's Description; FillFilter switches on them and
        /// SelectOptionCommand sends them as DataId.
        /// </summary>
        private const string NetworkTypeId = "NetworkType";
        private const string CategoryId = "Category";
        private const string SpecialtyId = "Specialty";
        private const string TownId = "Town";
        /// <summary>
        /// Lists from the first load of each kind, kept after later reloads; GetItemOptions puts
        /// them back on the options whenever it rebuilds them.
        /// </summary>
        private List<IGeneralItem> AllCategories;
        private List<IGeneralItem> AllCities;
        private List<IGeneralItem> AllSpecialties;
        /// <summary>
        /// Each loaded flag is set after its first request, whether it succeeded or not, so the
        /// matching All list keeps that first result, or null if it failed.
        /// </summary>
        private bool categoriesLoaded;
        /// <summary>
        /// The last* codes hold the inputs of the most recent request of each kind; each Get method
        /// skips its request when the current codes match them.
        /// </summary>
        private string lastCategoriesNetworkCode;
        private bool specialtyLoaded;
        private string lastSpecialtiesCategoryCode;
        private bool citiesLoaded;
        private string lastCitiesNetworkCode;
        private string lastCitiesCategoryCode;
        private string lastCitiesSpecialtyCode;
        #region Properties

        public string ProvidersTitle => _resourceManagerHelper.GetValue("ProvidersTitle");

        private SearchProvider _searchProvider = new SearchProvider();

        public SearchProvider SearchProvider
        {
            get => _searchProvider;
            set
            {
                if (Equals(_searchProvider, value))
                {
                    return;
                }

                _searchProvider = value;
                OnPropertyChanged(nameof(SearchProvider));
            }
        }

        private ObservableCollection<ItemOption> _itemOptions = new ObservableCollection<ItemOption>();

        public ObservableCollection<ItemOption> ItemOptions
        {
            get => _itemOptions;
            set
            {
                if (Equals(ItemOptions, value))
                {
                    return;
                }

                _itemOptions = value;
                OnPropertyChanged(nameof(ItemOptions));
            }
        }
        #endregion

        #region Constructor

        public ProvidersPageViewModel(INavigationService navigationService, IUserDialogs userDialogs, IResourceManagerHelper resourceManagerHelper, 
            IProviderDirectoryService providerDirectoryService, ICachingService cachingService, IAnalyticsService analyticsService) : base(navigationService, userDialogs, cachingService, analyticsService)
        {
            _resourceManagerHelper = resourceManagerHelper;
            _providerDirectoryService = providerDirectoryService;
            // GetItemOptions runs at once, but UpdateFilter yields before its first request, so
            // the lists arrive after the constructor has returned.
            UpdateFilterDataCommand.Execute();
        }

        #endregion

        public DelegateCommand ClearAllCommand => new DelegateCommand(async () =>
        {
            _analyticsService.LogEvent("provider_reset");
            // The filters are reset and then reloaded for the default network. The remembered
            // last-searched codes are kept, so UpdateFilter skips calls whose inputs match.
            SearchProvider = new SearchProvider();
            GetItemOptions();
            await UpdateFilter();
        });

        public DelegateCommand UpdateFilterDataCommand => new DelegateCommand(async () =>
        {
            GetItemOptions();
            await UpdateFilter();
        });

        private async Task UpdateFilter()
        {
            // Makes the rest run as a continuation, so callers that don't await (the constructor,
            // OnNavigatedTo) get control back before any request starts.
            await Task.Yield();
            // Order matters. Categories depend on the network type, and towns and specialties
            // depend on the choices made before them, so towns are queried last.
            await GetCategories();
            await GetSpecialty();
            await GetCities();
        }

        private void GetItemOptions()
        {
            // All four options are rebuilt from scratch; indexes 0 to 3 must stay network,
            // category, specialty, town, because UpdateSearch addresses them by position.
            ItemOptions.Clear();
            // The network list is fixed in code rather than loaded, and its first entry starts
            // selected.
            var networks = new ItemOption(GeneralMessagesResource.NetworkType, NetworkTypeId, "ic_category")
            {
                Data = new List<IGeneralItem>
                {
                    new NetworkType { Name = GeneralMessagesResource.SpecialNetworksCategory, IsSelected = true, Code = "SN" },
                    new NetworkType { Name = GeneralMessagesResource.ProvidersCategory, Code = "PROV" },
                    new NetworkType { Name = GeneralMessagesResource.PharmacyCategory, Code = "PHA" }
                }
            };
            ItemOptions.Add(networks);

            // The option and SearchProvider both take the first network, so every rebuild resets
            // the network choice to that first entry.
            networks.Value = networks.Data.First();
            SearchProvider.NetworkTypeData = ItemOptions.First().Value;

            // Each later option shows the choice already held in SearchProvider and its
            // first-loaded list; after ClearAll these choices are null.
            ItemOptions.Add(new ItemOption(GeneralMessagesResource.Category, CategoryId, "ic_category")
            {
                Value = SearchProvider.CategoryGroupData,
                Data = AllCategories
            });

            ItemOptions.Add(new ItemOption(GeneralMessagesResource.Specialty, SpecialtyId, "ic_specialty")
            {
                Value = SearchProvider.SpecialtyData,
                Data = AllSpecialties
            });

            ItemOptions.Add(new ItemOption(GeneralMessagesResource.Town, TownId, "ic_location")
            {
                Value = SearchProvider.MunicipalityData,
                Data = AllCities
            });
        }

        public DelegateCommand SearchCommand => new DelegateCommand(async () =>
        {
            // A missing choice is logged as an empty string, so all three keys are always present.
            _analyticsService.LogEvent("providers_search" , new Dictionary<string, string>
            {
                { "category", $"{SearchProvider.CategoryGroupData?.Name ?? string.Empty}" },
                { "specialty", $"{SearchProvider.SpecialtyData?.Name ?? string.Empty}" },
                { "city", $"{SearchProvider.MunicipalityData?.Name ?? string.Empty}" }
            }); 
            // A new search always starts at page 1; the result page counts on this when it pages
            // onward with the same SearchProvider.
            SearchProvider.Page = 1;
            var result = await RunSafe(_providerDirectoryService.GetGeneralInfo(SearchProvider));

            if (result.SuccessResult)
            {
                // A successful call whose provider list is null or empty is reported as no data
                // found, and no navigation happens.
                if (result.Result?.ListProviders?.Count > 0)
                {
                    await _navigationService.NavigateAsync("ProvidersResultPage", ("Data", result.Result), ("DataType", SearchProvider));
                }
                else
                {
                    await _userDialogs.AlertAsync(GeneralMessagesResource.NoDataFound, GeneralMessagesResource.Providers);
                }
            }
            else
            {
                // On failure the first error text from the service is shown, or a generic message
                // when none was given.
                if (result.Errors?.Count() > 0)
                {
                    await _userDialogs.AlertAsync(result.Errors.First(), GeneralMessagesResource.Providers);
                }
                else
                {
                    await _userDialogs.AlertAsync(GeneralMessagesResource.ErrorOcurredMessage, GeneralMessagesResource.ErrorOcurred);
                }
            }
        });

        public DelegateCommand<ItemOption> SelectOptionCommand => new DelegateCommand<ItemOption>(async (ItemOption itemOption) =>
        {
            // Without a connection the selection page is not opened.
            var connection = await CheckInternet();
            if (!connection)
            {
                return;
            }

            var navigationParameter = new NavigationParameters
            {
                { "Title", GeneralMessagesResource.Select + " " + itemOption.Title },
                { "DataId", itemOption.Description }
            };
            // An option whose list is null or empty, because it is not loaded yet or was cleared
            // by FillFilter, opens nothing.
            if (itemOption.Data?.Count > 0)
            {
                navigationParameter.Add("Data", itemOption.Data);
                navigationParameter.Add("HasSearch", false);
                await _navigationService.NavigateAsync("ExtendedNavigationPage/SelectListElementPage", navigationParameter, useModalNavigation: true, animated: true);
            }
        });

        #region Category

        private async Task GetCategories()
        {
            // The request is skipped when the network is unchanged since the last one; on the
            // first call lastCategoriesNetworkCode is null, so the request runs.
            if (!string.IsNullOrEmpty(lastCategoriesNetworkCode) && SearchProvider.NetworkTypeData.Code == lastCategoriesNetworkCode)
            {
                return;
            }
            List<IGeneralItem> data = null;
            var result = await RunSafe(_providerDirectoryService.GetCategoryGroups(SearchProvider.NetworkTypeData.Code), showLoading: false);
            
            if (result.SuccessResult)
            {
                data = new List<IGeneralItem>(result.Result);
                // A new category list invalidates the chosen category, so it is cleared before
                // GetSpecialty reads it, and GetSpecialty then asks with a null category code.
                SearchProvider.CategoryGroupData = null;
                UpdateSearch(data, 1);
            }
            // Only the first result is kept in AllCategories; a failed first load leaves it null.
            if (!categoriesLoaded)
            {
                AllCategories = data;
                categoriesLoaded = true;
            }
            // Recorded even when the request failed, so the same network is not requested again
            // until it changes.
            lastCategoriesNetworkCode = SearchProvider.NetworkTypeData.Code;
        }

        #endregion

        #region Specialty

        private async Task GetSpecialty()
        {
            // The skip needs a recorded, non-empty category code; with no category chosen both
            // codes are null, so the request runs on every UpdateFilter.
            if (!string.IsNullOrEmpty(lastSpecialtiesCategoryCode))
            {
                if (SearchProvider.CategoryGroupData?.Code == lastSpecialtiesCategoryCode)
                {
                    return;
                }
            }

            List<IGeneralItem> data = null;
            var result = await RunSafe(_providerDirectoryService.GetAllSpecialty(SearchProvider.CategoryGroupData?.Code), showLoading: false);

            if (result.SuccessResult)
            {
                data = new List<IGeneralItem>(result.Result);
                // Clears the specialty so GetCities queries without it.
                SearchProvider.SpecialtyData = null;
                UpdateSearch(data, 2);
            }
            if (!specialtyLoaded)
            {
                AllSpecialties = data;
                specialtyLoaded = true;
            }

            // Null when no category is chosen, which turns off the skip check above for the next
            // call.
            lastSpecialtiesCategoryCode = SearchProvider.CategoryGroupData?.Code;
        }
        #endregion

        #region City

        private async Task GetCities()
        {
            // The skip needs all three codes to equal the last request's; for example, last (SN,
            // null, null) against current (SN, null, null) skips, but choosing a category makes
            // the request run.
            if (!string.IsNullOrEmpty(lastCitiesNetworkCode))
            {
                if (SearchProvider.NetworkTypeData?.Code == lastCitiesNetworkCode)
                {
                    if (SearchProvider.CategoryGroupData?.Code == lastCitiesCategoryCode)
                    {
                        if (SearchProvider.SpecialtyData?.Code == lastCitiesSpecialtyCode)
                        {
                            return;
                        }
                    }
                }
            }
            List<IGeneralItem> data = null;
            // A level with no choice passes a null code.
            var result = await RunSafe(_providerDirectoryService.GetAllPueblos(SearchProvider.NetworkTypeData?.Code, SearchProvider.CategoryGroupData?.Code, SearchProvider.SpecialtyData?.Code), showLoading: false);

            if (result.SuccessResult)
            {
                data = new List<IGeneralItem>(result.Result);
                SearchProvider.MunicipalityData = null;
                UpdateSearch(data, 3);
            }
            if (!citiesLoaded)
            {
                AllCities = data;
                citiesLoaded = true;
            }

            // All three are recorded whether or not the request succeeded.
            lastCitiesNetworkCode = SearchProvider.NetworkTypeData?.Code;
            lastCitiesCategoryCode = SearchProvider.CategoryGroupData?.Code;
            lastCitiesSpecialtyCode = SearchProvider.SpecialtyData?.Code;
        }
        #endregion

        #region Custom Methods

        /// <summary>
        /// position is the option index built by GetItemOptions (1 category, 2 specialty, 3 town).
        /// The new list replaces the old one and the shown value is cleared, matching the
        /// SearchProvider field the caller has just nulled.
        /// </summary>
        private void UpdateSearch(List<IGeneralItem> data, int position)
        {
            ItemOptions[position].Data = data;
            ItemOptions[position].Value = null;
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // Handles the return from the selection page, which needs both keys to know the option
            // and the item. FillFilter is started without awaiting, so its requests finish after
            // this method returns.
            if (parameters.ContainsKey("DataSelected") && parameters.ContainsKey("Title"))
            {
                FillFilter($"{parameters["Title"]}", (IGeneralItem)parameters["DataSelected"]);
            }
        }

        private async Task FillFilter(string title, IGeneralItem data)
        {
            // found becomes true at the picked option, and every option after it is then cleared,
            // since its choices depended on the old value.
            bool found = false;
            foreach (var itemoption in ItemOptions)
            {
                // Matching is by substring: a returned title made of the select word plus Category
                // contains the option title Category.
                if (title.Contains(itemoption.Title))
                {
                    // Picking the value already in effect changes nothing, so the options after it
                    // keep their lists and values.
                    if (Equals(itemoption.Value, data))
                    {
                        return;
                    }
                    itemoption.Value = data;

                    // Description holds the option's identifier; the default branch covers TownId.
                    switch (itemoption.Description)
                    {
                        case NetworkTypeId:
                            SearchProvider.NetworkTypeData = itemoption.Value;
                            break;
                        case CategoryId:
                            SearchProvider.CategoryGroupData = itemoption.Value;
                            break;
                        case SpecialtyId:
                            SearchProvider.SpecialtyData = itemoption.Value;
                            break;
                        default:
                            SearchProvider.MunicipalityData = itemoption.Value;
                            break;
                    }
                    found = true;
                } else if(found)
                {
                    // With Data null, SelectOptionCommand opens nothing for this option until a
                    // later successful reload fills it.
                    itemoption.Data = null;
                    itemoption.Value = null;
                }
            }
            // Reloads from the top, and the Get methods skip levels whose inputs did not change;
            // picking a specialty under a chosen category, for example, reloads only the towns.
            await UpdateFilter();
        }

        public override void OnAppearing()
        {
            base.OnAppearing();
            _analyticsService.SetScreenName("Providers");
        }
        #endregion
    }
}
