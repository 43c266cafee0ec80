/*
 * Logs a user in with a user name and password through IAuthenticationApi, and gets the Response
 * envelope back from RemoteRequestAsync. The request carries the API key and Config.AppLanguage
 * but no session token.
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
    public class AuthenticationService : BaseService, IAuthenticationService
    {
        private const string ApiKey = "YOUR_API_KEY";

        private IApiClient<IAuthenticationApi> _authenticationApi;
        private ISettings _settings;

        public AuthenticationService(IApiClient<IAuthenticationApi> authenticationApi,
                                                    ISessionService sessionService,
                                                                ISettings settings) : base(sessionService)
        {
            _authenticationApi = authenticationApi;
            _settings = settings;
        }

        /// <summary>
        /// On success the login's contract number is kept in BRANELORContractNumber, which the
        /// provider, favourites and member calls send.
        /// </summary>
        public async Task<Response<LoginResponse>> Login(string userName, string password)
        {
            // A rejected login comes back as an error Response carrying the server's ShowMessage;
            // a 401 also fires the session-expired event.
            var response = await RemoteRequestAsync<LoginResponse>(_authenticationApi.Client.Login(ApiKey, Config.AppLanguage,
                                                                                                    new Login { UserName = userName, Password = password },
                                                                                                    new CancellationTokenSource().Token));

            if (response.SuccessResult)
            {
                // Only a successful login overwrites the stored contract number, so after a
                // failure the previous value stays and later calls keep sending it.
                _settings.BRANELORContractNumber = response.Result.Contracts;
            }
            return response;
        }
    }
}
