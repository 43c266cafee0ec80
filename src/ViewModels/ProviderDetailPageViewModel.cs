/*
 * Shows one provider's details and lets the user share them as a contact file, call the provider,
 * and add or remove the provider from favorites. Initialize passes the id from the Data parameter
 * to GetDataCommand, which loads the provider and replaces Provider. The share, call and favorites
 * commands all read the current Provider when they run. AddToFavoritesCommand opens a confirm
 * dialog and, once confirmed, runs AddFavoriteCommand or DeleteFavoriteCommand, which change
 * IsFavorite only when the service reports success. A failed load navigates back and then shows an
 * alert.
 */
using Acr.UserDialogs;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services.Dialogs;
using TelreRen.Contracts.Data;
using TelreRen.Contracts.General;
using TelreRen.Helpers;
using TelreRen.Models;
using TelreRen.Resources.Resx;
using System;
using System.Linq;
using Xamarin.Essentials;

using Action = TelreRen.Helpers.Action;

namespace TelreRen.ViewModels
{
    public class ProviderDetailPageViewModel : BaseViewModel
    {
        private readonly IDialogService _dialogService;
        private readonly IProviderDirectoryService _providerDirectoryService;
        /// <summary>
        /// Starts as an empty Provider, so bindings and commands have an object before the load
        /// finishes.
        /// </summary>
        private Provider _provider = new Provider();
        private readonly IFavoritesService _favoritesService;
        public Provider Provider
        {
            get => _provider;
            set
            {
                if (Equals(_provider, value))
                    return;
                _provider = value;
                // Every read of these command properties builds a new command, so notifying them
                // makes bindings fetch fresh instances after the provider is replaced.
                OnPropertyChanged(nameof(AddToFavoritesCommand));
                OnPropertyChanged(nameof(CallCommand));
                OnPropertyChanged(nameof(Provider));
            }
        }

        /// <summary>
        /// Returns to the previous page, passing the given provider as DataSelected together with
        /// the current title.
        /// </summary>
        public DelegateCommand<Provider> SelectItemCommand
        {
            get
            {
                return new DelegateCommand<Provider>(async (obj) =>
                {
                    await _navigationService.GoBackAsync(new NavigationParameters
                    {
                        { "DataSelected", obj },
                        { "Title", Title }
                    });
                });
            }
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="ProviderDetailPageViewModel"/> class.
        /// </summary>
        /// <param name="navigationService">The navigation service.</param>  
        /// <param name="cachingService">The caching service</param>
        /// <param name="providerDirectoryService">The provider directory service</param>
        public ProviderDetailPageViewModel(INavigationService navigationService, IDialogService dialogService,
            IUserDialogs userDialogs, ICachingService cachingService, IProviderDirectoryService providerDirectoryService, IFavoritesService favoritesService, IAnalyticsService analyticsService)
            : base(navigationService, userDialogs, cachingService, analyticsService)
        {
            _dialogService = dialogService;
            _providerDirectoryService = providerDirectoryService;
            _favoritesService = favoritesService;
        }

        public DelegateCommand ShareCommand
        {
            get => new DelegateCommand(async () =>
            {
                _analyticsService.LogEvent("provider_share");
                // Shares a generated contact file; the third field is passed empty and FullName
                // fills two slots.
                await Share.RequestAsync(new ShareFileRequest
                {
                    Title = Title,
                    File = new ShareFile(VcfFileHelper.CreateFile(Provider.FirstName, Provider.LastName, "", Provider.FullName, Provider.FullName, Provider.Phone,
                        Provider.PhysicalAddressLine1, Provider.PhysicalAddressLine2, Provider.PhysicalAddressCity, Provider.PhysicalAddressState, Provider.PhysicalAddressZipCode))
                });
            });
        }
        public DelegateCommand AddToFavoritesCommand
        {
            // The dialog texts and action follow IsFavorite: a favorite gets the remove wording
            // with an empty description, and any other provider gets the add wording.
            get => new DelegateCommand(() => _dialogService.ShowDialog("MessagePopUPView",
             new MessageBuilder(MessageType.Favorites,
                 Provider.IsFavorite ? GeneralMessagesResource.RemoveFromFavorite : GeneralMessagesResource.AddToFavoriteProvider,
                 Provider.IsFavorite ? "" : GeneralMessagesResource.AddToFavoriteProviderDes,
                 Provider.IsFavorite ? GeneralMessagesResource.Remove : GeneralMessagesResource.Add, GeneralMessagesResource.Cancel, Provider.IsFavorite ? Action.Remove : Action.Add), param =>
             {
                 // The callback acts only when the returned parameters contain a key equal to the
                 // Ok resource text; any other result does nothing.
                 if (param.Parameters.ContainsKey(GeneralMessagesResource.Ok))
                 {

                     // IsFavorite is read again here when the dialog returns, not when it opened.
                     if (Provider.IsFavorite)
                     {
                        _analyticsService.LogEvent("provider_favorite_remove");
                         DeleteFavoriteCommand.Execute();
                     }
                     else
                     {
                        _analyticsService.LogEvent("provider_favorite_add");
                         AddFavoriteCommand.Execute();
                     }
                 }
             }));
        }
        public DelegateCommand DeleteFavoriteCommand
        {
            get => new DelegateCommand(async () =>
            {
                // Failure has two levels: SuccessResult covers the call itself, and Result.Success
                // covers the service's answer.
                var result = await RunSafe(_favoritesService.RemoveFavorite(Provider.ProviderAddressID));

                if (result.SuccessResult)
                {
                    // IsFavorite changes only on success; a rejected request with an empty message
                    // leaves it unchanged and shows nothing.
                    if (result.Result.Success)
                    {
                        Provider.IsFavorite = false;                        
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(result.Result.Message))
                        {
                            await _userDialogs.AlertAsync(result.Result.Message, GeneralMessagesResource.Error);
                        }
                    }
                }
                else
                {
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
        }
        public DelegateCommand AddFavoriteCommand
        {
            get => new DelegateCommand(async () =>
            {
                // Mirrors DeleteFavoriteCommand but sets IsFavorite to true on success.
                var result = await RunSafe(_favoritesService.AddFavorite(Provider.ProviderAddressID));

                if (result.SuccessResult)
                {
                    if (result.Result.Success)
                    {
                        Provider.IsFavorite = true;                        
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(result.Result.Message))
                        {
                            await _userDialogs.AlertAsync(result.Result.Message, GeneralMessagesResource.Error);
                        }
                    }
                }
                else
                {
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
        }
        public DelegateCommand CallCommand
        {
            get => new DelegateCommand(() =>
            {
                try
                {
                    // Hyphens are removed before dialing, e.g. "12-34-56" becomes "123456"; a null
                    // Phone reaches the dialer as null, and the event below is logged only if Open
                    // returns without throwing.
                    PhoneDialer.Open(Provider.Phone?.Replace("-", ""));
                    _analyticsService.LogEvent("provider_call");
                }
                catch (ArgumentNullException)
                {
                    // Every caught exception shows the same error pop-up, with an empty title and
                    // only an Ok button.
                    _dialogService.ShowDialog("MessagePopUPView",
                        new MessageBuilder(MessageType.Error, "",
                            GeneralMessagesResource.ErrorMakingCall,
                            GeneralMessagesResource.Ok, null, Action.None), param => { });
                }
                catch (FeatureNotSupportedException)
                {
                    _dialogService.ShowDialog("MessagePopUPView",
                        new MessageBuilder(MessageType.Error, "",
                            GeneralMessagesResource.ErrorMakingCall,
                            GeneralMessagesResource.Ok, null, Action.None), param => { });
                }
                catch (Exception)
                {
                    _dialogService.ShowDialog("MessagePopUPView",
                        new MessageBuilder(MessageType.Error, "",
                            GeneralMessagesResource.ErrorMakingCall,
                            GeneralMessagesResource.Ok, null, Action.None), param => { });
                }
            });
        }

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);

            if (parameters.ContainsKey("Data"))
            {
                // The Data value is converted to a string, so any id type works; a null value
                // becomes an empty string.
                GetDataCommand.Execute($"{parameters["Data"]}");
            }
        }

        public DelegateCommand<string> GetDataCommand
        {
            get
            {
                return new DelegateCommand<string>(async (id) =>
                {
                    var result = await RunSafe(_providerDirectoryService.GetProviderDetail(id));

                    if (result.SuccessResult)
                    {
                        Provider = result.Result;
                    }
                    else
                    {
                        // Navigation back happens first and the alert is awaited after it.
                        await _navigationService.GoBackAsync();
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
            }
        }
        public override void OnAppearing()
        {
            base.OnAppearing();
            _analyticsService.SetScreenName("Provider Detail");
        }
    }
}
