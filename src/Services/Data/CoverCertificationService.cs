/*
 * Downloads the certificate of coverage as a CoverageCertification through ICoverCertificationApi
 * and returns it in a Response. The request sends the session token, API key and app language.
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
    /// Certificate of coverage; a successful one is cached under "CoverageCertification" for
    /// offline use.
    /// </summary>
    public class CoverCertificationService : BaseService, ICoverCertificationService
    {
        private const string ApiKey = "YOUR_API_KEY";

        private IApiClient<ICoverCertificationApi> _coverCertificationApi;
        private ICachingService _cachingService;
        private ISettings _settings;

        public CoverCertificationService(IApiClient<ICoverCertificationApi> coverCertificationApi,
                                                        ISessionService sessionService,
                                                                ICachingService cachingService,
                                                                            ISettings settings) : base(sessionService)
        {
            _coverCertificationApi = coverCertificationApi;
            _cachingService = cachingService;
            _settings = settings;
        }

        public async Task<Response<CoverageCertification>> GetCertificateOfCoveragePdf()
        {
            // A failure, including a 401 that expires the session, returns an error Response and
            // skips the cache, so an earlier saved certificate stays readable until its one-day
            // expiry.
            var response = await RemoteRequestAsync<CoverageCertification>(_coverCertificationApi.Client.GetCertificateOfCoveragePdf(_settings.Token, ApiKey, Config.AppLanguage, new CancellationTokenSource().Token));

            if (response.SuccessResult)
            {
                // The save is awaited before the response is returned, so a caller that reads the
                // cache right after this call finds this copy.
                await _cachingService.SaveData(CachingConstants.CoverageCertification, response.Result);
            }
            return response;
        }
    }
}
