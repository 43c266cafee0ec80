/*
 * Keys for the memory cache, one per cached data set, each equal to its own identifier. Two data
 * sets given the same key would share one cache slot, so each key must stay unique.
 */
namespace TelreRen.Constants
{
    public static class CachingConstants
    {
        #region MemoryCaching keys 

        public const string Questions = "Questions";
        public const string TermsAndConditions = "TermsAndConditions";
        public const string MemberCards = "MemberCards";
        public const string CoverageCertification = "CoverageCertification";
        public const string Hospitals = "Hospitals";
        public const string Members = "Members";
        public const string Moop = "Moop";

        #endregion
    }
}
