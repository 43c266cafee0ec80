using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using TelreRen.Models;

namespace TelreRen.Helpers.Extensions
{
    public static class ClaimsExtension
    {
        /// <summary>
        /// Groups the claims by their type of service, keeping the server's order inside each group.
        /// </summary>
        public static ObservableCollection<Grouping<string, Claim>> Group(this List<Claim> claims)
            => new ObservableCollection<Grouping<string, Claim>>(claims
                .GroupBy(claim => claim.TypeService)
                .Select(group => new Grouping<string, Claim>(group.Key, group)));
    }
}
