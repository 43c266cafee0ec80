/*
 * Medical history operations. None of them takes a token, a header or a cancellation argument.
 */
using TelreRen.Models;
using TelreRen.Services.Data;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace TelreRen.Contracts.Data
{
    public interface IMedicalServiceHistoryService
    {
        Task<Response<List<MemberCard>>> GetMembers();
        Task<Response<List<Moop>>> GetMoop();
        /// <summary>
        /// The argument order here is from, to, claim types, then code. The API contract instead
        /// takes the contract number first, so the two order their arguments differently.
        /// </summary>
        Task<Response<ClaimResult>> SearchMedicalHistory(string from, string to, ClaimTypesData claimTypesData, string code);
        Task<Response<Report>> GetReport(string from, string to, ClaimTypesData claimTypesData, string code);
    }
}
