using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Refit;

namespace TelreRen.Contracts.Apis
{
    /// <summary>
    /// Favourites are scoped by the extra BRANELOR-ContractNumber header; the id is a provider
    /// address id placed in the query string, not a provider id.
    /// </summary>
    public interface IFavoritesApi
    {
        [Put("/api/Favorites/Add?providerAddressId={id}")]
        Task<HttpResponseMessage> AddToFavorites([Header("Authorization")] string token, [Header("Mcsh3ad3r")] string generalAuthorization, [Header("BRANELOR-ContractNumber")] string contractNumber, [Header("Accept-Language")] string language, string id, CancellationToken cancellationToken);

        /// <summary>
        /// Uses the DELETE verb with the id in the query string, so there is no request body.
        /// </summary>
        [Delete("/api/Favorites/Remove?providerAddressId={id}")]
        Task<HttpResponseMessage> RemoveToFavorites([Header("Authorization")] string token, [Header("Mcsh3ad3r")] string generalAuthorization, [Header("BRANELOR-ContractNumber")] string contractNumber, [Header("Accept-Language")] string language, string id, CancellationToken cancellationToken);

        [Get("/api/Favorites/GetAll")]
        Task<HttpResponseMessage> GetFavorites([Header("Authorization")] string token, [Header("Mcsh3ad3r")] string generalAuthorization, [Header("BRANELOR-ContractNumber")] string contractNumber, [Header("Accept-Language")] string language, CancellationToken cancellationToken);
    }
}
