/*
 * Fetches member cards, Moop data, claim history searches and reports from the medical service
 * history API. Members and Moop share the same flow under the cache keys "Members" and "Moop".
 * Missing or expired data is awaited from the API; otherwise the cached data is returned and an
 * unawaited fetch refreshes the cache. Each FromApi method saves to the cache only on success, so
 * a failed refresh leaves the older entry in place. Searches and reports go straight to the API on
 * every call and are never cached.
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
    public class MedicalServiceHistoryService : BaseService, IMedicalServiceHistoryService
    {
        /// <summary>
        /// Sent as the API key argument on every request from this service.
        /// </summary>
        private const string ApiKey = "YOUR_API_KEY";

        private IApiClient<IMedicalServiceHistoryApi> _medicalServiceHistoryApi;
        private ICachingService _cachingService;
        private ISettings _settingsService;

        public MedicalServiceHistoryService(IApiClient<IMedicalServiceHistoryApi> medicalServiceHistoryApi,
                                                                           ISessionService sessionService,
                                                                                       ICachingService cachingService,
                                                                                                            ISettings settings) : base(sessionService)
        {
            _medicalServiceHistoryApi = medicalServiceHistoryApi;
            _cachingService = cachingService;
            _settingsService = settings;
        }

        public async Task<Response<List<MemberCard>>> GetMembers()
        {
            var members = _cachingService.GetData<List<MemberCard>>("Members");

            // A null or expired entry forces the caller to wait for the API. If that fetch fails,
            // the error response is returned rather than any stale member list.
            if (members == null || _cachingService.IsDataExpired("Members"))
            {
                return await GetMembersFromApi();
            }

            // The returned task is dropped, so failures from this refresh are not observed here.
            // On success it replaces the "Members" entry that the next call will read.
            GetMembersFromApi();

            return Response<List<MemberCard>>.Ok(members);
        }

        private async Task<Response<List<MemberCard>>> GetMembersFromApi()
        {
            // Members are requested with BRANELORContractNumber, while GetMoop below passes
            // ContractNumber; the two settings are separate values.
            var response = await RemoteRequestAsync<List<MemberCard>>(_medicalServiceHistoryApi.Client.GetMembers(_settingsService.Token, ApiKey, Config.AppLanguage,_settingsService.BRANELORContractNumber, new CancellationTokenSource().Token));

            if (response.SuccessResult)
            {
                await _cachingService.SaveData("Members", response.Result);
            }
            return response;
        }

        public async Task<Response<List<Moop>>> GetMoop()
        {
            var moop = _cachingService.GetData<List<Moop>>("Moop");

            // Follows the same rule as GetMembers. A null or expired "Moop" entry means the caller
            // waits for the API result, whether it succeeds or fails.
            if (moop == null || _cachingService.IsDataExpired("Moop"))
            {
                return await GetMoopFromApi();
            }

            // This background refresh is not awaited. Only a successful result updates the cached
            // Moop data, and it is returned on a later call, not this one.
            GetMoopFromApi();

            return Response<List<Moop>>.Ok(moop);
        }

        private async Task<Response<List<Moop>>> GetMoopFromApi()
        {
            var response = await RemoteRequestAsync<List<Moop>>(_medicalServiceHistoryApi.Client.GetMoop(_settingsService.Token, ApiKey, Config.AppLanguage, _settingsService.ContractNumber, new CancellationTokenSource().Token));

            if (response.SuccessResult)
            {
                await _cachingService.SaveData("Moop", response.Result);
            }
            return response;
        }

        /// <summary>
        /// The client call takes code ahead of from and to, unlike this method's parameter order,
        /// so the arguments are reordered here. No dates or codes are checked, so null or empty
        /// values reach the API as they are.
        /// </summary>
        public async Task<Response<ClaimResult>> SearchMedicalHistory(string from, string to, ClaimTypesData claimTypesData, string code)
        {
            return await RemoteRequestAsync<ClaimResult>(_medicalServiceHistoryApi.Client.SearchMedicalHistory(_settingsService.Token,
                                                                                                                        ApiKey, 
                                                                                                                                    Config.AppLanguage,
                                                                                                                                            code,
                                                                                                                                                    from, to, claimTypesData, new CancellationTokenSource().Token));
        }

        /// <summary>
        /// Takes the same filters as SearchMedicalHistory but returns a Report; it is not
        /// cached either.
        /// </summary>
        public async Task<Response<Report>> GetReport(string from, string to, ClaimTypesData claimTypesData, string code)
        {
            // Reorders the arguments the same way as SearchMedicalHistory: code goes before the
            // from and to range, and claimTypesData follows them.
            return await RemoteRequestAsync<Report>(_medicalServiceHistoryApi.Client.GetReport(_settingsService.Token,
                                                                                                                        ApiKey,
                                                                                                                                    Config.AppLanguage,
                                                                                                                                            code,
                                                                                                                                                    from, to, claimTypesData, new CancellationTokenSource().Token));
        }
    }
}
