/*
 * Refit contract for the TePaga balance and transactions. Both calls deserialise straight into
 * typed models, so a non-success status raises a Refit ApiException instead of returning a
 * response to inspect.
 */
using TelreRen.Models;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Refit;

namespace TelreRen.Contracts.Apis
{
    public interface ITePagaApi
    {
        /// <summary>
        /// Needs the user token as well as the Mcsh3ad3r header.
        /// </summary>
        [Get("/api/TePaga/getBalance")]
        Task<BalanceData> GetBalance([Header("Authorization")] string token, [Header("Mcsh3ad3r")] string authorization, [Header("Accept-Language")] string language, CancellationToken cancellationToken);

        [Get("/api/TePaga/getTransactions")]
        Task<TransactionData> GetTransactions([Header("Authorization")] string token, [Header("Mcsh3ad3r")] string authorization, [Header("Accept-Language")] string language, CancellationToken cancellationToken);
    }
}
