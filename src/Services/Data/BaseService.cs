using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using TelreRen.Contracts.General;
using TelreRen.Models.Responses;

namespace TelreRen.Services.Data
{
    /// <summary>
    /// Base of the data services: turns a raw API response into a Response envelope.
    /// </summary>
    public abstract class BaseService
    {
        private readonly ISessionService _sessionService;

        protected BaseService(ISessionService sessionService)
        {
            _sessionService = sessionService;
        }

        /// <summary>
        /// A 2xx body is deserialized into T. Any other status gives an error carrying the
        /// ErrorResponse's ShowMessage; a 401 also ends the session.
        /// </summary>
        protected async Task<Response<T>> RemoteRequestAsync<T>(Task<HttpResponseMessage> request)
        {
            using (var response = await request)
            {
                var content = await response.Content.ReadAsStringAsync();

                if (response.IsSuccessStatusCode)
                {
                    return Response<T>.Ok(JsonConvert.DeserializeObject<T>(content));
                }

                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    _sessionService.ExpireSession();
                }

                return Response<T>.Error(JsonConvert.DeserializeObject<ErrorResponse>(content)?.ShowMessage);
            }
        }
    }
}
