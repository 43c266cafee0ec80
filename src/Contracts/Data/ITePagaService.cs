/*
 * Returns the balance and transaction models directly, without a Response wrapper.
 */
using TelreRen.Models;
using System.Threading.Tasks;

namespace TelreRen.Contracts.Data
{
    public interface ITePagaService
    {
        Task<BalanceData> GetBalance();
        Task<TransactionData> GetTransactions();
    }
}
