/*
 * Lists the member's favourite providers, reloading on every appearance, and lets the member open
 * or remove one. Selecting a row navigates to the provider detail page with the provider address
 * Id, then clears the selection. A running count of loads that found favourites is kept, and its
 * first value is stored in device preferences. HasData is recomputed after each load or removal to
 * drive the empty state.
 */
using System;
using System.Collections.Generic;
using Acr.UserDialogs;
using Microsoft.AppCenter.Analytics;
using Prism.Commands;
using Prism.Navigation;
using TelreRen.Contracts.Data;
using TelreRen.Contracts.General;
using TelreRen.Helpers;
using TelreRen.Models;
using TelreRen.Models.Responses;
using TelreRen.Resources.Resx;
using TelreRen.Services.Data;
using Xamarin.Essentials;
using Xamarin.Forms;
using System.Collections.ObjectModel;
using System.Linq;

namespace TelreRen.ViewModels
{
    public class FavoriteProvidersPageViewModel : BaseViewModel
    {
        private IFavoritesService _favoritesService;
        #region Properties

        public ObservableCollection<FavoriteProvider> Data { get => data; set => SetProperty(ref data, value); }
        public bool HasData { get => hasData; set => SetProperty(ref hasData, value); }
        public int Count { get => _count; set => SetProperty(ref _count, value); }
        /// <summary>
        /// After a non-null selection triggers navigation, the backing field is reset and a change
        /// is raised, which clears the list's highlight so the same row can be tapped again;
        /// writing the field directly avoids re-entering this setter.
        /// </summary>
        public FavoriteProvider DataItemSelected
        {
            get => _dataItemSelected;
            set
            {
                if (SetProperty(ref _dataItemSelected, value))
                {
                    if (_dataItemSelected != null)
                    {
                        SelectItemCommand.Execute(_dataItemSelected);
                        _dataItemSelected = null;
                        OnPropertyChanged(nameof(DataItemSelected));
                    }
                }
            }
        }
        /// <summary>
        /// Starts true, so HasData reads true until the first load finishes.
        /// </summary>
        private bool hasData = true;
        private int _count;
        ObservableCollection<FavoriteProvider> data;
        private FavoriteProvider _dataItemSelected;
        #endregion

        public FavoriteProvidersPageViewModel(INavigationService navigationService, IUserDialogs userDialogs, ICachingService cachingService, IFavoritesService favoritesService, IAnalyticsService analyticsService)
            : base(navigationService, userDialogs, cachingService, analyticsService)
        {
            _favoritesService = favoritesService;
        }

        public DelegateCommand<FavoriteProvider> SelectItemCommand => new DelegateCommand<FavoriteProvider>(async (obj) =>
        {
            await _navigationService.NavigateAsync("ProviderDetailPage", ("Data", obj.ProviderAddressId));
        });

        public DelegateCommand GetDataCommand => new DelegateCommand(async () =>
        {            
            var response = await RunSafe(_favoritesService.GetAll());
            // Count grows only when the response reports favourites. Example: a first load with
            // Total 4 sets Count to 1 and stores 1 under CountKey; a second such load makes it 2
            // and stores nothing.
            if (response.Result?.Total > 0)
            {
                Count++;
            }
            if(Count == 1)
            {
                Xamarin.Essentials.Preferences.Set("CountKey", Count);
            }
            
            // On failure Data keeps its previous list, so HasData below still reflects the last
            // successful load.
            if (response.SuccessResult)
                Data = new ObservableCollection<FavoriteProvider>(response.Result.Items);
            else
            {
                if (response.Errors?.Count() > 0)
                    await _userDialogs.AlertAsync(response.Errors.First(), GeneralMessagesResource.Providers);
                else
                    await _userDialogs.AlertAsync(GeneralMessagesResource.ErrorOcurredMessage, GeneralMessagesResource.ErrorOcurred);
            }
            // A null Data compares as false, so HasData is false when no load has succeeded yet.
            HasData = Data?.Count > 0;
        });

        public DelegateCommand<FavoriteProvider> DeleteFavoriteCommand => new DelegateCommand<FavoriteProvider>(async (obj) =>
        {
            var response = await RunSafe(_favoritesService.RemoveFavorite(obj.ProviderAddressId));
            if (response.SuccessResult)
            {                
                // The item leaves the local list only when the server confirms; a refusal with an
                // empty message shows nothing.
                if (response.Result.Success)
                    Data.Remove(obj);
                else if (!string.IsNullOrEmpty(response.Result.Message))
                    await _userDialogs.AlertAsync(response.Result.Message, GeneralMessagesResource.Error);
            }
            else
            {
                if (response.Errors?.Count() > 0)
                    await _userDialogs.AlertAsync(response.Errors.First(), GeneralMessagesResource.Providers);
                else
                    await _userDialogs.AlertAsync(GeneralMessagesResource.ErrorOcurredMessage, GeneralMessagesResource.ErrorOcurred);
            }
            HasData = Data?.Count > 0;
        });

        public override void OnAppearing()
        {
            base.OnAppearing();
            GetDataCommand.Execute();            
            _analyticsService.SetScreenName("Favorites");
        }
    }
}
