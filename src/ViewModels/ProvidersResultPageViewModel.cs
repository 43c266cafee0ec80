/*
 * Shows the providers found by the search page and loads further pages as the list asks for more.
 * Initialize takes the first response and the SearchProvider it was requested with.
 * LoadMoreCommand reuses that SearchProvider with the next page number and appends the results to
 * Data, while actualPage counts the pages shown. Choosing a row opens the detail page for that
 * provider's address ID.
 */
using Prism.Commands;
using Prism.Navigation;
using TelreRen.Constants;
using TelreRen.Contracts.Data;
using TelreRen.Contracts.General;
using TelreRen.Models;
using TelreRen.Models.Responses;
using TelreRen.Resources.Resx;
using Acr.UserDialogs;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace TelreRen.ViewModels
{
    public class ProvidersResultPageViewModel : BaseViewModel
    {
        private readonly IProviderDirectoryService _providerDirectoryService;
        /// <summary>
        /// Pages held in Data. It starts at 1 because the search page requests page 1 first, and it
        /// rises only when a page adds providers.
        /// </summary>
        private int actualPage = 1;

        #region Properties

        private ObservableCollection<Provider> _data;

        public ObservableCollection<Provider> Data
        {
            get => _data;
            set
            {
                if (Equals(Data, value))
                {
                    return;
                }

                _data = value;
                OnPropertyChanged(nameof(Data));
            }
        }

        private ProvidersResponse _providersResponse;

        public ProvidersResponse ProvidersResponse
        {
            get => _providersResponse;
            set
            {
                if (Equals(_providersResponse, value))
                {
                    return;
                }

                _providersResponse = value;
                OnPropertyChanged(nameof(ProvidersResponse));
            }
        }

        private SearchProvider _searchProvider;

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

        private Provider _dataItemSelected;

        public Provider DataItemSelected
        {
            get => _dataItemSelected;
            set
            {
                if (Equals(_dataItemSelected, value))
                {
                    return;
                }

                _dataItemSelected = value;
                OnPropertyChanged(nameof(DataItemSelected));

                // The selection is set back to null right after navigating, so the list shows no
                // selected row and tapping the same provider again still changes the value and
                // opens it.
                if (_dataItemSelected != null)
                {
                    SelectItemCommand.Execute(_dataItemSelected);
                    _dataItemSelected = null;
                    OnPropertyChanged(nameof(DataItemSelected));

                }
            }
        }
        #endregion
        #region Constructor

        public ProvidersResultPageViewModel(INavigationService navigationService, IUserDialogs userDialogs,
            ICachingService cachingService, IProviderDirectoryService providerDirectoryService, IAnalyticsService analyticsService) : base(navigationService, userDialogs, cachingService, analyticsService)
        {
            _providerDirectoryService = providerDirectoryService;
        }
        #endregion

        #region Commands
        public DelegateCommand<Provider> SelectItemCommand => new DelegateCommand<Provider>(async (Provider obj) =>
        {
            // Only ProviderAddressID is passed, under the key Data.
            await _navigationService.NavigateAsync("ProviderDetailPage",
                new NavigationParameters { { "Data", obj.ProviderAddressID } });
        });
        #endregion
        #region LoadMoreCommand
        public DelegateCommand LoadMoreCommand => new DelegateCommand (async () =>
        {
            // No request is made once the last page is shown. For example, with TotalPages = 3
            // and actualPage = 3, nothing more is asked for.
            if (actualPage < ProvidersResponse.TotalPages)
            {
                // Page is incremented before the request and rolled back on failure, so the next
                // scroll asks for the same page again. An empty page is not rolled back.
                SearchProvider.Page = SearchProvider.Page + 1;

            var result = await RunSafe(_providerDirectoryService.GetGeneralInfo(SearchProvider), showLoading: false);

                if (result.SuccessResult)
                {
                    // The request can return successfully with a null ListProviders, which adds
                    // nothing.
                    if (result.Result?.ListProviders?.Count > 0)
                    {
                        foreach (var item in result.Result.ListProviders)
                        {
                            Data.Add(item);
                        }
                        // Counted only when providers were added, so the check against TotalPages
                        // compares pages actually shown.
                        actualPage++;
                    }
                }
                else
                {
                    SearchProvider.Page = SearchProvider.Page - 1;
                    if (result.Errors?.Count() > 0)
                    {
                        await _userDialogs.AlertAsync(result.Errors.First(), GeneralMessagesResource.Providers);
                    }
                    else
                    {
                        await _userDialogs.AlertAsync(GeneralMessagesResource.ErrorOcurredMessage, GeneralMessagesResource.ErrorOcurred);
                    }
                }
            }
        });

        #endregion

        #region Custom Methods

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);

            // Both keys come from the search page's SearchCommand: Data is the first page's
            // response and DataType is the SearchProvider it was requested with.
            if (parameters.ContainsKey("Data"))
            {
                ProvidersResponse = (ProvidersResponse)parameters["Data"];
                // Data is a new collection filled from ListProviders, so LoadMoreCommand appends
                // to it without changing the response's own list.
                Data = new ObservableCollection<Provider>(ProvidersResponse.ListProviders);
            }

            if (parameters.ContainsKey("DataType"))
            {
                // Kept so LoadMoreCommand can request later pages with the same filters.
                SearchProvider = (SearchProvider)parameters["DataType"];
            }
        }

        public override void OnAppearing()
        {
            base.OnAppearing();
            _analyticsService.SetScreenName("Provider List");
        }
        #endregion
        
    }
}
