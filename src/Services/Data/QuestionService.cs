/*
 * Reads and updates the signed-in user's security answers and loads the list of available security
 * questions. The user-specific calls send the session token and are never cached. GetQuestions
 * reads the "Questions" cache entry and awaits the API when that entry is missing or expired.
 * Otherwise it returns the cached list while an unawaited fetch refreshes it.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;
using TelreRen.Constants;
using TelreRen.Contracts.Apis;
using TelreRen.Contracts.Data;
using TelreRen.Contracts.General;
using TelreRen.Models;
using TelreRen.Models.Responses;

namespace TelreRen.Services.Data
{
    public class QuestionService : BaseService, IQuestionService
    {
        private const string ApiKey = "YOUR_API_KEY";

        private IApiClient<IQuestionApi> _questionApi;
        private ICachingService _cachingService;
        private ISettings _settings;

        public QuestionService(IApiClient<IQuestionApi> questionApi, 
                                               ICachingService cachingService, 
                                                                       ISessionService sessionService, ISettings settings) : base(sessionService)
        {
            _questionApi = questionApi;
            _cachingService = cachingService;
            _settings = settings;
        }

        /// <summary>
        /// This calls the client's GetUserSecurityAnswers, and the result is typed as a list of
        /// SecurityQuestion.
        /// </summary>
        public async Task<Response<List<SecurityQuestion>>> GetUserSecurityQuestions()
        {
            return await RemoteRequestAsync<List<SecurityQuestion>>(_questionApi.Client.GetUserSecurityAnswers(_settings.Token, ApiKey, Config.AppLanguage, new CancellationTokenSource().Token));
        }

        public async Task<Response<SuccessReponse>> UpdateUserSecurityAnswers(QAData data)
        {
            // data is sent as it is, and the outcome comes back as a SuccessReponse wrapped in a
            // Response.
            return await RemoteRequestAsync<SuccessReponse>(_questionApi.Client.UpdateUserSecurityAnswers(_settings.Token, ApiKey, Config.AppLanguage, data, new CancellationTokenSource().Token));
        }

        public async Task<Response<List<SecurityQuestion>>> GetQuestions()
        {
            var questions = _cachingService.GetData<List<SecurityQuestion>>("Questions");

            if (questions == null || _cachingService.IsDataExpired("Questions"))
            {
                return await GetQuestionsFromApi();
            }

            // The refresh is not awaited, so its result is dropped here. A success replaces the
            // cached list for later calls.
            GetQuestionsFromApi();

            return Response<List<SecurityQuestion>>.Ok(questions);
        }

        private async Task<Response<List<SecurityQuestion>>> GetQuestionsFromApi()
        {
            // This request carries no session token, only the API key and language, unlike the
            // other calls in this service.
            var response = await RemoteRequestAsync<List<SecurityQuestion>>(_questionApi.Client.GetQuestions(ApiKey, Config.AppLanguage, new CancellationTokenSource().Token));

            if (response.SuccessResult)
            {
                await _cachingService.SaveData("Questions", response.Result);
            }
            return response;
        }
    }
}
