/*
 * Refit contract for medical service history. Every call passes the token, the Mcsh3ad3r header
 * and the language as headers, and the contract number in the query string. The search and report
 * calls share one shape: date bounds in the query and a ClaimTypesData JSON body. from and to are
 * plain strings inserted as given, so the caller decides their format. Every call returns the raw
 * response.
 */
using TelreRen.Models;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Refit;

namespace TelreRen.Contracts.Apis
{
    public interface IMedicalServiceHistoryApi
    {
        /// <summary>
        /// Lists the members under a contract; the query key is lowercase contractNumber.
        /// </summary>
        [Get("/api/MedicalServicesHistory/GetMembers?contractNumber={contractNumber}")]
        Task<HttpResponseMessage> GetMembers([Header("Authorization")] string token, [Header("Mcsh3ad3r")] string generalAuthorization, [Header("Accept-Language")] string language, string contractNumber, CancellationToken cancellationToken);

        /// <summary>
        /// The query key here is ContractNumber with a capital C, unlike the other calls. Refit
        /// still fills it from the contractNumber argument, because the placeholder matches the
        /// parameter name, not the key.
        /// </summary>
        [Get("/api/MedicalServicesHistory/Moop?ContractNumber={contractNumber}")]
        Task<HttpResponseMessage> GetMoop([Header("Authorization")] string token, [Header("Mcsh3ad3r")] string generalAuthorization, [Header("Accept-Language")] string language, string contractNumber, CancellationToken cancellationToken);

        /// <summary>
        /// POST to List, with from, to and the contract number in the query. ClaimTypesData is sent
        /// as the body, and it carries the claim types to include.
        /// </summary>
        [Post("/api/MedicalServicesHistory/List?from={from}&to={to}&contractNumber={contractNumber}")]
        Task<HttpResponseMessage> SearchMedicalHistory([Header("Authorization")] string token, [Header("Mcsh3ad3r")] string generalAuthorization, [Header("Accept-Language")] string language, string contractNumber, string from, string to, [Body]ClaimTypesData claimTypesData, CancellationToken cancellationToken);

        /// <summary>
        /// Same query and body as SearchMedicalHistory, but aimed at the Report endpoint.
        /// </summary>
        [Post("/api/MedicalServicesHistory/Report?from={from}&to={to}&contractNumber={contractNumber}")]
        Task<HttpResponseMessage> GetReport([Header("Authorization")] string token, [Header("Mcsh3ad3r")] string generalAuthorization, [Header("Accept-Language")] string language, string contractNumber, string from, string to, [Body]ClaimTypesData claimTypesData, CancellationToken cancellationToken);
    }
}
