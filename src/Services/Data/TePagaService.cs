/*
 * Fetches the user's balance and transactions from the TePaga API, sending the session token, API
 * key and app language. Unlike the other data services here, it returns the client's data directly
 * instead of a Response. Any exception from the client therefore reaches the caller unchanged, and
 * nothing is cached.
 */
using System.Threading;
using System.Threading.Tasks;
using TelreRen.Contracts.Apis;
using TelreRen.Contracts.Data;
using TelreRen.Contracts.General;
using TelreRen.Constants;
using TelreRen.Models;

namespace TelreRen.Services.Data
{
    public class TePagaService : BaseService, ITePagaService
    {
        private const string ApiKey = "YOUR_API_KEY";

        private IApiClient<ITePagaApi> _tePagaApi;
        private ISettings _settingsService;

        public TePagaService(IApiClient<ITePagaApi> tePagaApi,
                                                    ISettings settingsService,
                                                                ISessionService sessionService) : base(sessionService)
        {
            _tePagaApi = tePagaApi;
            _settingsService = settingsService;
        }

        public async Task<BalanceData> GetBalance()
        {
            // The new CancellationTokenSource is never cancelled, so this call waits as long as
            // the client call takes.
            return await _tePagaApi.Client.GetBalance(_settingsService.Token, ApiKey, Config.AppLanguage, new CancellationTokenSource().Token);
        }

        public async Task<TransactionData> GetTransactions()
        {
            return await _tePagaApi.Client.GetTransactions(_settingsService.Token, ApiKey, Config.AppLanguage, new CancellationTokenSource().Token);
        }
    }
}
