/*
 * Security question operations: the catalogue, the current user's questions, and an update that
 * sends QAData.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using TelreRen.Models;
using TelreRen.Models.Responses;
using TelreRen.Services.Data;

namespace TelreRen.Contracts.Data
{
    public interface IQuestionService
    {
        Task<Response<List<SecurityQuestion>>> GetQuestions();
        Task<Response<List<SecurityQuestion>>> GetUserSecurityQuestions();
        Task<Response<SuccessReponse>> UpdateUserSecurityAnswers(QAData data);
    }
}
