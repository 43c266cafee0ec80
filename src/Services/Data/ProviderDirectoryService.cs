/*
 * Queries the provider directory API for provider search results, single provider details, and the
 * lookup lists used to filter searches: category groups, towns and specialties. Each call goes
 * straight to the API client and is wrapped into a Response by RemoteRequestAsync. Every call
 * sends the session token from settings, the API key, the app language and BRANELORContractNumber.
 * Nothing is cached, so each call makes a request. The lookups take codes from one another:
 * GetAllSpecialty takes a category group code, and GetAllPueblos takes a provider plus category
 * group and specialty codes.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using TelreRen.Models;
using TelreRen.Contracts.Apis;
using TelreRen.Contracts.Data;
using TelreRen.Contracts.General;
using TelreRen.Constants;
using TelreRen.Models.Responses;

namespace TelreRen.Services.Data
{
    public class ProviderDirectoryService : BaseService, IProviderDirectoryService
    {
        /// <summary>
        /// Sent as the API key argument on every provider directory request.
        /// </summary>
        private const string ApiKey = "YOUR_API_KEY";

        private IApiClient<IProviderDirectoryApi> _providerDirectoryApi;
        private ISettings _settingsService;

        public ProviderDirectoryService(IApiClient<IProviderDirectoryApi> providerDirectoryApi,
                                                                            ISessionService sessionService,
                                                                                      ISettings settingsService) : base(sessionService)
        {
            _providerDirectoryApi = providerDirectoryApi;
            _settingsService = settingsService;
        }

        /// <summary>
        /// Page and RowsPerPage are turned into strings by interpolation; for example, Page 2 and
        /// RowsPerPage 20 are sent as "2" and "20". Each filter object is optional: a null
        /// NetworkTypeData, CategoryGroupData, SpecialtyData or MunicipalityData sends a null code
        /// through ?. instead of throwing. searchProvider itself must not be null, because Page is
        /// read from it without a check.
        /// </summary>
        public async Task<Response<ProvidersResponse>> GetGeneralInfo(SearchProvider searchProvider)
        {
            return await RemoteRequestAsync<ProvidersResponse>(_providerDirectoryApi.Client.GetGeneralInfo(_settingsService.Token, 
                                                                                                            ApiKey,
                                                                                                                          _settingsService.BRANELORContractNumber, 
                                                                                                                                    Config.AppLanguage,
                                                                                                                                         $"{searchProvider.Page}",
                                                                                                                                                      $"{searchProvider.RowsPerPage}",
                                                                                                                                                                      searchProvider.NetworkTypeData?.Code,
                                                                                                                                                                                      searchProvider.CategoryGroupData?.Code, 
                                                                                                                                                                                            searchProvider.SpecialtyData?.Code,
                                                                                                                                                                                                       searchProvider.MunicipalityData?.Code,
                                                                                                                                                                                                                 searchProvider.FullName,
                                                                                                                                                                                                                            new CancellationTokenSource().Token));
        }

        /// <summary>
        /// Detail for a single provider, scoped by BRANELORContractNumber and the app language.
        /// </summary>
        public async Task<Response<Provider>> GetProviderDetail(string id)
        {
            // Like GetGeneralInfo, this passes the contract number before the language, while the
            // lookup methods below pass the language first. Each argument order must match its own
            // client method signature, since all of these are strings and a swap would still
            // compile.
            return await RemoteRequestAsync<Provider>(_providerDirectoryApi.Client.GetProviderDetail(_settingsService.Token, ApiKey, _settingsService.BRANELORContractNumber, Config.AppLanguage, id,
                                                                                                                        									 new CancellationTokenSource().Token));
        }

        public async Task<Response<List<Category>>> GetCategoryGroups(string provider)
        {
            // provider is passed after the contract number without any check, so a null or empty
            // value reaches the API unchanged.
            return await RemoteRequestAsync<List<Category>>(_providerDirectoryApi.Client.GetCategoryGroups(_settingsService.Token, 
                                                                                                ApiKey,
                                                                                                    Config.AppLanguage,
                                                                                                        _settingsService.BRANELORContractNumber, 
                                                                                                             provider,
                                                                                                                  new CancellationTokenSource().Token));
        }

        /// <summary>
        /// Towns are requested for the given provider, category group and specialty codes. Any of
        /// these codes may be null here and is forwarded as it is.
        /// </summary>
        public async Task<Response<List<Town>>> GetAllPueblos(string provider, string categorygroupCode, string specialtyCode)
        {
            return await RemoteRequestAsync<List<Town>>(_providerDirectoryApi.Client.GetAllPueblos(_settingsService.Token, ApiKey, Config.AppLanguage, _settingsService.BRANELORContractNumber, provider, categorygroupCode, specialtyCode,
                                                                                                                        										new CancellationTokenSource().Token));            
        }

        /// <summary>
        /// Only a category group code narrows this list, besides the contract number and language
        /// shared by every call.
        /// </summary>
        public async Task<Response<List<Specialty>>> GetAllSpecialty(string categorygroupCode)
        {
            return await RemoteRequestAsync<List<Specialty>>(_providerDirectoryApi.Client.GetAllSpecialty(_settingsService.Token, ApiKey, Config.AppLanguage, _settingsService.BRANELORContractNumber, categorygroupCode,
                                                                                                                        										new CancellationTokenSource().Token));
        }
    }
}
