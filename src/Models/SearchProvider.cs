using Newtonsoft.Json;
using PropertyChanged;

namespace TelreRen.Models
{
    /// <summary>
    /// Provider directory search. The filters are interface-typed, so they are kept out of JSON
    /// (the server echoes this model back in ProvidersResponse.SearchModel).
    /// </summary>
    [AddINotifyPropertyChangedInterface]
    public class SearchProvider
    {
        [JsonIgnore]
        public IGeneralItem NetworkTypeData { get; set; }

        [JsonIgnore]
        public IGeneralItem CategoryGroupData { get; set; }

        [JsonIgnore]
        public IGeneralItem SpecialtyData { get; set; }

        [JsonIgnore]
        public IGeneralItem MunicipalityData { get; set; }

        public string FullName { get; set; }

        /// <summary>
        /// 1-based page number.
        /// </summary>
        public int Page { get; set; } = 1;

        public int RowsPerPage { get; set; } = 20;
    }
}
