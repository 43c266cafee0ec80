/*
 * Provider directory operations. The search takes a single SearchProvider object instead of the
 * API's separate string arguments. No method takes a token, a header or a cancellation argument.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using TelreRen.Models;
using TelreRen.Models.Responses;
using TelreRen.Services.Data;

namespace TelreRen.Contracts.Data
{
    public interface IProviderDirectoryService
    {
        Task<Response<ProvidersResponse>> GetGeneralInfo(SearchProvider searchProvider);
        Task<Response<List<Category>>> GetCategoryGroups(string provider);
        /// <summary>
        /// Takes the same three filters as the API call, returning towns.
        /// </summary>
        Task<Response<List<Town>>> GetAllPueblos(string provider , string categorygroupCode , string specialtyCode );
        Task<Response<List<Specialty>>> GetAllSpecialty(string categorygroupCode);
        Task<Response<Provider>> GetProviderDetail(string id);
    }
}
