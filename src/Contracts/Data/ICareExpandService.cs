/*
 * Returns one URL string, wrapped in Response.
 */
using System.Threading.Tasks;
using TelreRen.Services.Data;

namespace TelreRen.Contracts.Data
{
    public interface ICareExpandService
    {
        Task<Response<string>> GetUrl();
    }
}
