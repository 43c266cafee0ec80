namespace TelreRen.Helpers.Enums
{
    /// <summary>
    /// A static class of string codes, not an enum, so its values compare as strings.
    /// </summary>
    public static class NetworkTypeOption
    {
        public const string Provider = "PROV";
        public const string Special = "SN";
        public const string Pharmacy = "PHA";
    }
}
