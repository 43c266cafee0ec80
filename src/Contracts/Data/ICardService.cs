/*
 * Returns every member card as a list of MemberCard, wrapped in Response.
 */
using TelreRen.Models;
using TelreRen.Services.Data;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace TelreRen.Contracts.Data
{
    public interface ICardService
    {
        Task<Response<List<MemberCard>>> GetMemberCardImgBase64All();
    }
}
