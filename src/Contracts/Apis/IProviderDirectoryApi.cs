/*
 * Refit contract for searching the provider directory, with lookups used to fill its filter lists:
 * category groups, towns and specialties. The order of the header arguments differs between
 * methods. GetGeneralInfo and GetProviderDetail take contractNumber before language. The three
 * lookup methods take language before contractNumber. Callers passing arguments by position must
 * follow each signature. Every call returns the raw response.
 */
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Refit;

namespace TelreRen.Contracts.Apis
{
    /// <summary>
    /// Provider directory; each call needs the BRANELOR-ContractNumber header.
    /// </summary>
    public interface IProviderDirectoryApi
    {
        /// <summary>
        /// Paged search. page and pageSize are strings and come first among the query arguments,
        /// even though the URL lists provider first. Refit binds each placeholder by parameter
        /// name, so only the method's own argument order matters to callers.
        /// </summary>
        [Get("/api/ProviderDirectory/GetGeneralInfo?provider={provider}&categoryGroupCode={categoryGroupCode}&specialtyCode={specialtyCode}&municipality={municipality}&fullName={fullName}&page={page}&pageSize={pageSize}&language={language}")]
        Task<HttpResponseMessage> GetGeneralInfo([Header("Authorization")] string token, [Header("Mcsh3ad3r")] string generalAuthorization, [Header("BRANELOR-ContractNumber")] string contractNumber, [Header("Accept-Language")] string language, string page, string pageSize, string provider, string categoryGroupCode, string specialtyCode, string municipality, string fullName, CancellationToken cancellationToken);

        /// <summary>
        /// The provider id goes in the path, not the query, so it fetches one extended record.
        /// </summary>
        [Get("/api/ProviderDirectory/GetGeneralInfoExtended/{id}")]
        Task<HttpResponseMessage> GetProviderDetail([Header("Authorization")] string token, [Header("Mcsh3ad3r")] string generalAuthorization, [Header("BRANELOR-ContractNumber")] string contractNumber, [Header("Accept-Language")] string language, string id, CancellationToken cancellationToken);

        /// <summary>
        /// The query key is Providers, plural, filled from the provider argument.
        /// </summary>
        [Get("/api/ProviderDirectory/GetCategoryGroups?Providers={provider}")]
        Task<HttpResponseMessage> GetCategoryGroups([Header("Authorization")] string token, [Header("Mcsh3ad3r")] string generalAuthorization, [Header("Accept-Language")] string language, [Header("BRANELOR-ContractNumber")] string contractNumber, string provider,  CancellationToken cancellationToken);

        /// <summary>
        /// Towns narrowed by provider, category group and specialty, so the results depend on the
        /// filters chosen before it.
        /// </summary>
        [Get("/api/ProviderDirectory/GetAllPueblos?provider={provider}&categoryGroupCode={categoryGroupCode}&specialtyCode={specialtyCode}")]
        Task<HttpResponseMessage> GetAllPueblos([Header("Authorization")] string token, [Header("Mcsh3ad3r")] string generalAuthorization, [Header("Accept-Language")] string language, [Header("BRANELOR-ContractNumber")] string contractNumber, string provider, string categoryGroupCode, string specialtyCode, CancellationToken cancellationToken);

        /// <summary>
        /// Specialties for one category group only.
        /// </summary>
        [Get("/api/ProviderDirectory/GetAllSpecialty?categoryGroupCode={categoryGroupCode}")]
        Task<HttpResponseMessage> GetAllSpecialty([Header("Authorization")] string token, [Header("Mcsh3ad3r")] string generalAuthorization, [Header("Accept-Language")] string language, [Header("BRANELOR-ContractNumber")] string contractNumber, string categoryGroupCode, CancellationToken cancellationToken);
    }
}
