/*
 * Declares a Refit client for the account endpoints. Refit generates the implementation and turns
 * each call into an HTTP request against the client's base address. Every method sends the
 * Mcsh3ad3r and Accept-Language headers from its arguments, and the methods that take a token also
 * add an Authorization header. Each call can be cancelled through its CancellationToken.
 */
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Refit;
using TelreRen.Models;

namespace TelreRen.Contracts.Apis
{
    public interface IAccountApi
    {
        [Post("/api/Account/Register")]
        Task<HttpResponseMessage> SignUp([Header("Mcsh3ad3r")] string authorization, [Header("Accept-Language")] string language, [Body]Register data, CancellationToken cancellationToken);

        /// <summary>
        /// Unlike SignUp, this body is sent as a URL-encoded form rather than serialized as JSON.
        /// </summary>
        [Post("/api/Account/ForgotPassword")]
        Task<HttpResponseMessage> ForgotPassword([Header("Mcsh3ad3r")] string authorization, [Header("Accept-Language")] string language, [Body(BodySerializationMethod.UrlEncoded)] ForgotPassword data, CancellationToken cancellationToken);

        [Get("/api/Account/RegistrationTermsAndConditions")]
        Task<HttpResponseMessage> RegistrationTermsAndConditions([Header("Mcsh3ad3r")] string authorization, [Header("Accept-Language")] string language, CancellationToken cancellationToken);

        [Post("/api/Account/ChangePassword")]
        Task<HttpResponseMessage> ChangePassword([Header("Authorization")]string token, [Header("Mcsh3ad3r")] string authorization, [Header("Accept-Language")] string language, [Body] ChangePassword data, CancellationToken cancellationToken);

        [Post("/api/Account/IsMemberAvailable")]
        Task<HttpResponseMessage> IsMemberAvailable([Header("Mcsh3ad3r")] string authorization, [Header("Accept-Language")] string language, [Body]IsMemberData data, CancellationToken cancellationToken);

        /// <summary>
        /// Only this call has Refit deserialize the response into a model. The others return the
        /// raw HttpResponseMessage, so callers must check the status and read the content
        /// themselves.
        /// </summary>
        [Post("/api/Account/redirectCareExpand")]
        Task<redirectCareExpand> RedirectCareExpand([Header("Authorization")] string token, [Header("Mcsh3ad3r")] string authorization, [Header("Accept-Language")] string language, CancellationToken cancellationToken);

    }
}
