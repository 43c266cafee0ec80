using System.Collections.Generic;

namespace TelreRen.Models
{
    /// <summary>
    /// Claim types to search for: "1" medical, "2" dental, "3" pharmacy.
    /// </summary>
    public class ClaimTypesData
    {
        public ClaimTypesData(List<string> claimTypes)
        {
            ClaimTypes = claimTypes;
        }

        public List<string> ClaimTypes { get; set; }
    }
}
