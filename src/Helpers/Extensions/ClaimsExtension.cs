using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using TelreRen.Models;

namespace TelreRen.Helpers.Extensions
{
    public static class ClaimsExtension
    {
        /// <summary>
        /// Groups the claims by claim type (the type of service where it is missing), keeping the
        /// server's order inside each group.
        /// </summary>
        public static ObservableCollection<Grouping<string, Claim>> Group(this List<Claim> claims)
            => new ObservableCollection<Grouping<string, Claim>>(claims
                .GroupBy(claim => string.IsNullOrWhiteSpace(claim.ClaimType) ? claim.TypeService : claim.ClaimType)
                .Select(group => new Grouping<string, Claim>(group.Key, group)));
    }
}
