/*
 * Favourites identified by string ids. Adding and removing return a success payload, and listing
 * returns a GeneralListResponse of FavoriteProvider.
 */
using System.Threading.Tasks;
using TelreRen.Models.Responses;
using TelreRen.Services.Data;

namespace TelreRen.Contracts.Data
{
    public interface IFavoritesService
    {
        Task<Response<GeneralListResponse<FavoriteProvider>>> GetAll();
        Task<Response<SuccessReponse>> AddFavorite(string id);
        Task<Response<SuccessReponse>> RemoveFavorite(string id);
    }
}
