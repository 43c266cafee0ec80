/*
 * Account operations. Most results are wrapped in Response<T>; only GetRedirectCare returns its
 * model, redirectCareExpand, directly.
 */
using System.Threading.Tasks;
using TelreRen.Models;
using TelreRen.Models.Responses;
using TelreRen.Services.Data;

namespace TelreRen.Contracts.Data
{
    public interface IAccountService
    {
        Task<Response<SuccessReponse>> Register(Register data);
        /// <summary>
        /// Takes only the email address; the result is a generic success payload.
        /// </summary>
        Task<Response<SuccessReponse>> ForgotPassword(string email);
        Task<Response<TermsAndConditions>> GetTermsAndConditions();
        Task<Response<SuccessReponse>> ChangePassword(ChangePassword data);
        /// <summary>
        /// Takes an IsMemberData and reports the result as a SuccessReponse.
        /// </summary>
        Task<Response<SuccessReponse>> IsMemberAvailable(IsMemberData memberData);
        Task<redirectCareExpand> GetRedirectCare();
    }
}
