/*
 * Presents the maintenance check as Response<bool>, whereas the API contract returns a string.
 */
using System.Threading.Tasks;
using TelreRen.Services.Data;

namespace TelreRen.Contracts.Data
{
    public interface IAppGeneralService
    {
        Task<Response<bool>> GetIsAppMaintenanceInProgress();
    }
}
