/*
 * Logs in with a user name and password, giving a LoginResponse wrapped in Response.
 */
using System.Threading.Tasks;
using TelreRen.Models.Responses;
using TelreRen.Services.Data;

namespace TelreRen.Contracts.Data
{
    public interface IAuthenticationService
    {
        Task<Response<LoginResponse>> Login(string userName, string password);
    }
}
