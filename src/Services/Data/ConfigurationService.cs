/*
 * Returns the contact configuration straight from IConfigurationApi, using the session token read
 * from settings when the call is made.
 */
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
    /// Contact texts and phones of the home options, in the request language.
    /// </summary>
    public class ConfigurationService : IConfigurationService
    {
        private const string ApiKey = "YOUR_API_KEY";

        private IApiClient<IConfigurationApi> _configurationApi;
        private ISettings _settings;

        public ConfigurationService(IApiClient<IConfigurationApi> configurationApi, ISettings settings)
        {
            _configurationApi = configurationApi;
            _settings = settings;
        }

        public async Task<MenuTopContactMyBranelorCorpTHTM> GetConfiguration()
        {
            // Without BaseService no Response envelope is built and a 401 does not expire the
            // session; a failure status surfaces as the exception thrown by the Refit client.
            return await _configurationApi.Client.getConfiguration(_settings.Token, ApiKey, Config.AppLanguage, new CancellationTokenSource().Token);
        }
    }
}
