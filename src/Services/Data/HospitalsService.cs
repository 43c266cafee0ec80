/*
 * Serves the hospital list from a cache backed by the hospitals API. GetAll reads the "Hospitals"
 * cache entry. When that entry is missing or expired, the caller awaits a fresh API fetch.
 * Otherwise the cached list is returned at once, and a fetch is started but not awaited, so the
 * cache is refreshed for later calls. GetHospitalsFromApi is the only code here that writes the
 * cache, and it does so only when the response succeeds.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using TelreRen.Contracts.Apis;
using TelreRen.Contracts.Data;
using TelreRen.Contracts.General;
using TelreRen.Constants;
using TelreRen.Models;

namespace TelreRen.Services.Data
{
    public class HospitalsService : BaseService, IHospitalsService
    {
        /// <summary>
        /// Sent as the API key argument on every hospitals request.
        /// </summary>
        private const string ApiKey = "YOUR_API_KEY";

        private IApiClient<IHospitalsApi> _hospitalsApi;
        private ICachingService _cachingService;
        private ISettings _settingsService;

        public HospitalsService(IApiClient<IHospitalsApi> hospitalsApi,
                                             ISessionService sessionService,
                                                      ICachingService cachingService,
                                                                           ISettings settingsService) : base(sessionService)
        {
            _cachingService = cachingService;
            _hospitalsApi = hospitalsApi;
            _settingsService = settingsService;
        }

        public async Task<Response<List<Hospital>>> GetAll()
        {
            var hospitals = _cachingService.GetData<List<Hospital>>("Hospitals");

            // Either condition makes the caller wait for the API. If that fetch fails, the caller
            // gets the error response even when an expired list is still cached.
            if (hospitals == null || _cachingService.IsDataExpired("Hospitals"))
            {
                return await GetHospitalsFromApi();
            }

            // This call is not awaited, so the caller gets the cached list now while the refresh
            // keeps running. Its result and any failure are dropped here, and a success overwrites
            // the "Hospitals" entry for the next call.
            GetHospitalsFromApi();

            return Response<List<Hospital>>.Ok(hospitals);
        }

        private async Task<Response<List<Hospital>>> GetHospitalsFromApi()
        {
            // The token is read from settings at call time, so a changed session token is used on
            // the next fetch. The new CancellationTokenSource is never cancelled, so the request
            // runs until it finishes or fails on its own.
            var response = await RemoteRequestAsync<List<Hospital>>(_hospitalsApi.Client.GetAll(_settingsService.Token, ApiKey, Config.AppLanguage, new CancellationTokenSource().Token));

            if (response.SuccessResult)
            {
                await _cachingService.SaveData("Hospitals", response.Result);
            }

            return response;
        }
    }
}
