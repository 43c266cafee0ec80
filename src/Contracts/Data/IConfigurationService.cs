/*
 * Returns the configuration model directly, without a Response wrapper.
 */
using TelreRen.Models;
using System.Threading.Tasks;

namespace TelreRen.Contracts.Data
{
    public interface IConfigurationService
    {
        Task<MenuTopContactMyBranelorCorpTHTM> GetConfiguration();
    }
}
