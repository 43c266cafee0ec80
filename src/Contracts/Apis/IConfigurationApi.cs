/*
 * Unlike most of these API contracts, Refit deserialises the body straight into
 * MenuTopContactMyBranelorCorpTHTM. Because of that, a non-success status surfaces as a Refit
 * ApiException instead of a response the caller can inspect.
 */
using TelreRen.Models;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Refit;

namespace TelreRen.Contracts.Apis
{
    public interface IConfigurationApi
    {
        [Get("/api/Configuration/getConfiguration")]
        Task<MenuTopContactMyBranelorCorpTHTM> getConfiguration([Header("Authorization")] string token, [Header("Mcsh3ad3r")] string authorization, [Header("Accept-Language")] string language, CancellationToken cancellationToken);
    }
}
