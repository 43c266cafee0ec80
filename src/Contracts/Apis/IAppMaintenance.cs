/*
 * Refit call that asks whether maintenance is in progress; the answer comes back as a raw string.
 */
using System.Threading.Tasks;
using Refit;

namespace TelreRen.Contracts.Apis
{
    public interface IAppMaintenance
    {
        [Get("/api/AppMaintenanceInProgress")]
        Task<string> GetIsAppMaintenanceInProgress();
    }
}
