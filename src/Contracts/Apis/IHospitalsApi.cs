/*
 * Refit GET for every hospital, using the token, Mcsh3ad3r and language headers. It returns the
 * raw response for the caller to parse.
 */
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Refit;

namespace TelreRen.Contracts.Apis
{
    public interface IHospitalsApi
    {
        [Get("/api/Hospitals/GetAll")]
        Task<HttpResponseMessage> GetAll([Header("Authorization")] string token, [Header("Mcsh3ad3r")] string authorization, [Header("Accept-Language")] string language, CancellationToken cancellationToken);
    }
}
