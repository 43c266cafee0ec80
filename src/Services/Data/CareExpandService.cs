/*
 * Asks the server for the CareExpand URL with the session token, API key and app language, and
 * returns it in a Response envelope.
 */
using System.Threading;
using System.Threading.Tasks;
using TelreRen.Constants;
using TelreRen.Contracts.Apis;
using TelreRen.Contracts.Data;
using TelreRen.Contracts.General;

namespace TelreRen.Services.Data
{
    public class CareExpandService : BaseService, ICareExpandService
    {
        private const string ApiKey = "YOUR_API_KEY";

        private IApiClient<ICareExpandApi> _careExpandApi;
        private ISettings _settings;

        public CareExpandService(IApiClient<ICareExpandApi> careExpandApi,
                                            ISessionService sessionService,
                                                    ISettings settings) : base(sessionService)
        {
            _careExpandApi = careExpandApi;
            _settings = settings;
        }

        /// <summary>
        /// The body is a JSON string holding the URL.
        /// </summary>
        public async Task<Response<string>> GetUrl()
        {
            // A 401 expires the session through RemoteRequestAsync; any other failure gives an
            // error Response holding the server's message and no URL.
            return await RemoteRequestAsync<string>(_careExpandApi.Client.GetDataInfoCareExpand(_settings.Token, ApiKey, Config.AppLanguage, new CancellationTokenSource().Token));
        }
    }
}
