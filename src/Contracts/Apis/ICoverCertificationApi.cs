/*
 * Refit GET for the coverage certificate PDF. It returns the raw response, so the caller reads the
 * status and content itself.
 */
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Refit;

namespace TelreRen.Contracts.Apis
{
    public interface ICoverCertificationApi
    {
        [Get("/api/CoverCertification/GetCertificateOfCoveragePdf")]
        Task<HttpResponseMessage> GetCertificateOfCoveragePdf([Header("Authorization")] string token, [Header("Mcsh3ad3r")] string authorization, [Header("Accept-Language")] string language, CancellationToken cancellationToken);
    }
}
