/*
 * Lists, adds and removes favourite providers through IFavoritesApi. Each call sends the session
 * token and the contract number from settings, both read when the call is made, so they follow the
 * latest successful login. Each result comes back as a Response built by RemoteRequestAsync.
 */
using System.Threading;
using System.Threading.Tasks;
using TelreRen.Constants;
using TelreRen.Contracts.Apis;
using TelreRen.Contracts.Data;
using TelreRen.Contracts.General;
using TelreRen.Models.Responses;

namespace TelreRen.Services.Data
{
    /// <summary>
    /// Favourite providers of the contract in BRANELORContractNumber; ids are provider address
    /// ids. Nothing is cached.
    /// </summary>
    public class FavoritesService : BaseService, IFavoritesService
    {
        private const string ApiKey = "YOUR_API_KEY";

        private IApiClient<IFavoritesApi> _favoritesApi;
        private ISettings _settings;

        public FavoritesService(IApiClient<IFavoritesApi> favoritesApi,
                                        ISessionService sessionService,
                                                ISettings settings) : base(sessionService)
        {
            _favoritesApi = favoritesApi;
            _settings = settings;
        }

        public async Task<Response<GeneralListResponse<FavoriteProvider>>> GetAll()
        {
            // The favourites arrive wrapped in a GeneralListResponse; on a 401 the session is
            // expired and an error Response is returned instead.
            return await RemoteRequestAsync<GeneralListResponse<FavoriteProvider>>(_favoritesApi.Client.GetFavorites(_settings.Token, ApiKey, _settings.BRANELORContractNumber, Config.AppLanguage, new CancellationTokenSource().Token));
        }

        public async Task<Response<SuccessReponse>> AddFavorite(string id)
        {
            // Add and remove take the same arguments and both answer with a SuccessReponse;
            // nothing held locally changes, so a list from an earlier GetAll no longer matches the
            // server after either call.
            return await RemoteRequestAsync<SuccessReponse>(_favoritesApi.Client.AddToFavorites(_settings.Token, ApiKey, _settings.BRANELORContractNumber, Config.AppLanguage, id, new CancellationTokenSource().Token));
        }

        public async Task<Response<SuccessReponse>> RemoveFavorite(string id)
        {
            return await RemoteRequestAsync<SuccessReponse>(_favoritesApi.Client.RemoveToFavorites(_settings.Token, ApiKey, _settings.BRANELORContractNumber, Config.AppLanguage, id, new CancellationTokenSource().Token));
        }
    }
}
