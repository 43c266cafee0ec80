/*
 * Keys for values passed between pages during navigation. The sending page and the receiving page
 * must use the same key text, or the value is not found.
 */
namespace TelreRen.Constants
{
    public static class NavParam
    {
        public const string Data = "Data";
        public const string Title = "Title";
        public const string HasSearch = "HasSearch";
        public const string DataSelected = "DataSelected";
        public const string DataType = "DataType";
        public const string DataId = "DataId";
        public const string CareExpandUrl = "CareExpandUrl";
    }
}
