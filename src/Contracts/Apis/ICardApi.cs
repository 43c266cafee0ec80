/*
 * Refit GET for all member card images. It sends both a bearer-style Authorization value and the
 * Mcsh3ad3r header, and returns the raw response, which the caller must check and deserialise.
 */
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Refit;

namespace TelreRen.Contracts.Apis
{
    public interface ICardApi
    {
        [Get("/api/Card/GetMemberCardImgBase64All")]
        Task<HttpResponseMessage> GetMemberCardImgBase64All([Header("Authorization")] string token, [Header("Mcsh3ad3r")] string generalAuthorization, [Header("Accept-Language")] string language, CancellationToken cancellationToken);
    }
}
