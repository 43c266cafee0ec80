using System.Threading.Tasks;
using TelreRen.Contracts.Apis;
using TelreRen.Contracts.Data;

namespace TelreRen.Services.Data
{
    /// <summary>
    /// App-wide status checks, made before login and without any header.
    /// </summary>
    public class AppGeneralService : IAppGeneralService
    {
        private IApiClient<IAppMaintenance> _appMaintenanceApi;

        public AppGeneralService(IApiClient<IAppMaintenance> appMaintenanceApi)
        {
            _appMaintenanceApi = appMaintenanceApi;
        }

        /// <summary>
        /// The body is the plain text "true" or "false"; anything else throws to the caller.
        /// </summary>
        public async Task<Response<bool>> GetIsAppMaintenanceInProgress()
        {
            var result = await _appMaintenanceApi.Client.GetIsAppMaintenanceInProgress();

            return Response<bool>.Ok(bool.Parse(result));
        }
    }
}
