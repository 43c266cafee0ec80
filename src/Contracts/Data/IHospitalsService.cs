/*
 * Returns every hospital as a list, wrapped in Response.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using TelreRen.Models;
using TelreRen.Services.Data;

namespace TelreRen.Contracts.Data
{
    public interface IHospitalsService
    {
        Task<Response<List<Hospital>>> GetAll();
    }
}
