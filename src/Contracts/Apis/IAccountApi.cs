using System.Threading.Tasks;
using TelreRen.Models;
using TelreRen.Models.Responses;
using Refit;
using System.Net.Http;

namespace TelreRen.Contracts.Apis
{
    /// <summary>
    /// Refit contract for account endpoints; every call sends Authorization and a language header.
    /// </summary>
    internal interface IAccountApi
    {
        /// <summary>
        /// Returns the raw response so callers can read either a success or an ErrorResponse body.
        /// </summary>
        [Post("/Account/Register")]
        Task<HttpResponseMessage> SignUp([Header("Authorization")] string authorization, [Header("language")]string language, [Body] Register data, System.Threading.CancellationToken cancellationToken = default);

        [Post("/Account/ForgotPasswordUser")]
        Task<HttpResponseMessage> ForgotPassword([Header("Authorization")] string authorization, [Header("language")]string language, [Body] ForgotPassword data, System.Threading.CancellationToken cancellationToken = default);

        [Get("/Account/GetRegistrationParametersList")]
        Task<HttpResponseMessage> RegistrationTermsAndConditions([Header("Authorization")] string authorization, [Header("language")]string language, System.Threading.CancellationToken cancellationToken = default);

        /// <summary>
        /// Two parameters both bind the Authorization header, so the request carries both values
        /// under that one header name.
        /// </summary>
        [Post("/Account/ChangePassword")]
        Task<HttpResponseMessage> ChangePassword([Header("Authorization")] string token, [Header("Authorization")] string authorization, [Header("language")]string language, [Body]ChangePassword data, System.Threading.CancellationToken cancellationToken = default);

        /// <summary>
        /// Checks whether a member number can still be registered.
        /// </summary>
        [Post("/Account/IsAvailableMemberNumber")]
        Task<HttpResponseMessage> IsMemberAvailable([Header("Authorization")] string authorization, [Header("language")]string language, [Body] IsMemberData data, System.Threading.CancellationToken cancellationToken = default);

        /// <summary>
        /// Deserializes the body straight into redirectCareExpand rather than returning the raw
        /// response.
        /// </summary>
        [Get("/Account/GetLinkURLCareExpandMembers")]
        Task<redirectCareExpand> RedirectCareExpand([Header("Authorization")] string token, [Header("Authorization")] string authorization, [Header("language")]string language, System.Threading.CancellationToken cancellationToken = default);

    }
}
