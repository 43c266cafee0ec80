/*
 * Fetches every member card image as a list of MemberCard through ICardApi and wraps the list in a
 * Response. The request is authorised by the session token, which is read from settings when the
 * call is made.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using TelreRen.Constants;
using TelreRen.Contracts.Apis;
using TelreRen.Contracts.Data;
using TelreRen.Contracts.General;
using TelreRen.Models;

namespace TelreRen.Services.Data
{
    /// <summary>
    /// Member card images; a successful list is cached under "MemberCards" for offline use.
    /// </summary>
    public class CardService : BaseService, ICardService
    {
        private const string ApiKey = "YOUR_API_KEY";

        private IApiClient<ICardApi> _cardApi;
        private ICachingService _cachingService;
        private ISettings _settings;

        public CardService(IApiClient<ICardApi> cardApi,
                                    ISessionService sessionService,
                                            ICachingService cachingService,
                                                        ISettings settings) : base(sessionService)
        {
            _cardApi = cardApi;
            _cachingService = cachingService;
            _settings = settings;
        }

        public async Task<Response<List<MemberCard>>> GetMemberCardImgBase64All()
        {
            // A non-2xx answer becomes an error Response, and a 401 also expires the session; in
            // both cases nothing is cached.
            var response = await RemoteRequestAsync<List<MemberCard>>(_cardApi.Client.GetMemberCardImgBase64All(_settings.Token, ApiKey, Config.AppLanguage, new CancellationTokenSource().Token));

            if (response.SuccessResult)
            {
                // The saved list replaces the previous entry under that key and expires a day
                // later.
                await _cachingService.SaveData(CachingConstants.MemberCards, response.Result);
            }
            return response;
        }
    }
}
