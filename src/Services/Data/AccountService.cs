/*
 * Sends account requests (sign-up, forgotten and changed passwords, member availability and the
 * registration terms) through the IAccountApi client, each with the API key and
 * Config.AppLanguage. Most calls go through RemoteRequestAsync, so they return a Response envelope
 * and a 401 expires the session. GetRedirectCare returns its typed result directly. Only
 * ChangePassword and GetRedirectCare send _settings.Token, which is read when the call is made, so
 * they rely on a login having stored a token first.
 */
using System.Threading;
using System.Threading.Tasks;
using TelreRen.Constants;
using TelreRen.Contracts.Apis;
using TelreRen.Contracts.Data;
using TelreRen.Contracts.General;
using TelreRen.Models;
using TelreRen.Models.Responses;

namespace TelreRen.Services.Data
{
    /// <summary>
    /// Registration, password and CareExpand calls. Only the terms are cached, for offline reads.
    /// </summary>
    public class AccountService : BaseService, IAccountService
    {
        /// <summary>
        /// Sent with every request of this class, next to the app language.
        /// </summary>
        private const string ApiKey = "YOUR_API_KEY";

        private IApiClient<IAccountApi> _accountApi;
        private ICachingService _cachingService;
        private ISettings _settings;

        public AccountService(IApiClient<IAccountApi> accountApi,
                                            ISessionService sessionService,
                                                    ICachingService cachingService,
                                                                ISettings settings) : base(sessionService)
        {
            _accountApi = accountApi;
            _cachingService = cachingService;
            _settings = settings;
        }

        public async Task<Response<SuccessReponse>> Register(Register data)
        {
            return await RemoteRequestAsync<SuccessReponse>(_accountApi.Client.SignUp(ApiKey, Config.AppLanguage, data, new CancellationTokenSource().Token));
        }

        public async Task<Response<SuccessReponse>> ForgotPassword(string email)
        {
            // The bare email is wrapped in a ForgotPassword body, and no session token is sent
            // with it.
            return await RemoteRequestAsync<SuccessReponse>(_accountApi.Client.ForgotPassword(ApiKey, Config.AppLanguage, new ForgotPassword { Email = email }, new CancellationTokenSource().Token));
        }

        public async Task<Response<TermsAndConditions>> GetTermsAndConditions()
        {
            // The terms are fetched without a session token, so this works before login.
            var response = await RemoteRequestAsync<TermsAndConditions>(_accountApi.Client.RegistrationTermsAndConditions(ApiKey, Config.AppLanguage, new CancellationTokenSource().Token));

            // A failed call leaves any earlier cached terms in place, so an offline read still
            // finds the last good copy until its one-day expiry.
            if (response.SuccessResult)
            {
                await _cachingService.SaveData(CachingConstants.TermsAndConditions, response.Result);
            }
            return response;
        }

        public async Task<Response<SuccessReponse>> ChangePassword(ChangePassword data)
        {
            // The session token goes before the API key here; if the server answers 401,
            // RemoteRequestAsync also fires the session-expired event.
            return await RemoteRequestAsync<SuccessReponse>(_accountApi.Client.ChangePassword(_settings.Token, ApiKey, Config.AppLanguage, data, new CancellationTokenSource().Token));
        }

        public async Task<Response<SuccessReponse>> IsMemberAvailable(IsMemberData memberData)
        {
            return await RemoteRequestAsync<SuccessReponse>(_accountApi.Client.IsMemberAvailable(ApiKey, Config.AppLanguage, memberData, new CancellationTokenSource().Token));
        }

        /// <summary>
        /// Typed call: a failure status throws to the caller instead of becoming a Response.
        /// </summary>
        public async Task<redirectCareExpand> GetRedirectCare()
        {
            // Unlike the other calls it bypasses RemoteRequestAsync, so a 401 here never reaches
            // ExpireSession.
            return await _accountApi.Client.RedirectCareExpand(_settings.Token, ApiKey, Config.AppLanguage, new CancellationTokenSource().Token);
        }
    }
}
