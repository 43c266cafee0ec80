/*
 * Returns the coverage certificate as a CoverageCertification, wrapped in Response.
 */
using System.Threading.Tasks;
using TelreRen.Helpers;
using TelreRen.Models;
using TelreRen.Services.Data;

namespace TelreRen.Contracts.Data
{
    public interface ICoverCertificationService
    {
        Task<Response<CoverageCertification>> GetCertificateOfCoveragePdf();
    }
}
