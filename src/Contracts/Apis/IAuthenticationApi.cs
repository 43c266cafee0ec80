/*
 * Refit contract for the token endpoint. It posts the Login model as a form-url-encoded body, with
 * the Mcsh3ad3r and Accept-Language headers, and returns the raw response for the caller to read.
 */
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Refit;
using TelreRen.Models;

namespace TelreRen.Contracts.Apis
{
    public interface IAuthenticationApi
    {
        [Post("/Token")]
        Task<HttpResponseMessage> Login([Header("Mcsh3ad3r")] string authorization, [Header("Accept-Language")] string language, [Body(BodySerializationMethod.UrlEncoded)]Login data, CancellationToken cancellationToken);
    }
}
