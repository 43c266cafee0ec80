/*
 * Bundles a list of Provider items with a SearchProvider model, an integer Count, a TotalPages
 * figure and an Update string.
 */
using Newtonsoft.Json.Linq;
using TelreRen.Models;
using System.Collections.Generic;

namespace TelreRen.Models.Responses
{
    public class ProvidersResponse
    {
        public IList<Provider> ListProviders { get; set; }
        public SearchProvider SearchModel { get; set; }
        public int Count { get; set; }
        public string Update { get; set; }
        public int TotalPages { get; set; }

    }
    
}
