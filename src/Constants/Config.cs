using System;
using System.Globalization;

namespace TelreRen.Constants
{
    /// <summary>
    /// Values the app reads at run time rather than from compiled constants.
    /// </summary>
    public static class Config
    {
        /// <summary>
        /// Sent as Accept-Language; the two-letter name of the current UI culture, e.g. "en" or
        /// "es".
        /// </summary>
        public static string AppLanguage => CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;

        /// <summary>
        /// The signed-in account's contract type ("Comercial" or "Classicare").
        /// </summary>
        public static string AccountUserType { get; set; }

        /// <summary>
        /// Root of every API route; API_BASE_URL overrides the local default.
        /// </summary>
        public static string ApiBaseUrl => Environment.GetEnvironmentVariable("API_BASE_URL") is string url && url.Length > 0 ? url : "http://127.0.0.1:5080";
    }
}
