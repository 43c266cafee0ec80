/*
 * Refit POST with no body; all of its input is carried in the Authorization, Mcsh3ad3r and
 * Accept-Language headers. It returns the raw response.
 */
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Refit;

namespace TelreRen.Contracts.Apis
{
    public interface ICareExpandApi
    {
        [Post("/api/Account/getDataInfoCareExpand")]
        Task<HttpResponseMessage> GetDataInfoCareExpand([Header("Authorization")] string token, [Header("Mcsh3ad3r")] string authorization, [Header("Accept-Language")] string language, CancellationToken cancellationToken);
    }
}
