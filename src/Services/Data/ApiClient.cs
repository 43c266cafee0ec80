using System;
using System.Net.Http;
using Refit;
using TelreRen.Constants;
using TelreRen.Contracts.Data;

namespace TelreRen.Services.Data
{
    /// <summary>
    /// Refit client for the API contract T, rooted at Config.ApiBaseUrl; the models use Newtonsoft
    /// JSON names.
    /// </summary>
    public class ApiClient<T> : IApiClient<T>
    {
        public ApiClient()
        {
            Client = RestService.For<T>(new HttpClient { BaseAddress = new Uri(Config.ApiBaseUrl) },
                                        new RefitSettings(new NewtonsoftJsonContentSerializer()));
        }

        public T Client { get; }
    }
}
