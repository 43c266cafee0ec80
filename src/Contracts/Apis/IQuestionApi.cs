/*
 * Refit contract for security questions: the full question catalogue, the user's saved answers,
 * and an update. Each call returns the raw response.
 */
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Refit;
using TelreRen.Models;

namespace TelreRen.Contracts.Apis
{
    public interface IQuestionApi
    {

        /// <summary>
        /// Only this call omits the Authorization token and sends just Mcsh3ad3r and the language,
        /// so it does not depend on a logged-in token.
        /// </summary>
        [Get("/api/question/GetQuestions")]
        Task<HttpResponseMessage> GetQuestions([Header("Mcsh3ad3r")] string authorization, [Header("Accept-Language")] string language, CancellationToken cancellationToken);

        /// <summary>
        /// Needs the user's token, because it returns that user's stored answers.
        /// </summary>
        [Get("/api/question/GetUserSecurityAnswers")]
        Task<HttpResponseMessage> GetUserSecurityAnswers([Header("Authorization")] string token, [Header("Mcsh3ad3r")] string authorization, [Header("Accept-Language")] string language, CancellationToken cancellationToken);

        /// <summary>
        /// Sends QAData as the request body, serialised by Refit's default serialiser.
        /// </summary>
        [Post("/api/question/UpdateUserSecurityAnswers")]
        Task<HttpResponseMessage> UpdateUserSecurityAnswers([Header("Authorization")] string token, [Header("Mcsh3ad3r")] string authorization, [Header("Accept-Language")] string language, [Body]QAData data, CancellationToken cancellationToken);

    }
}
