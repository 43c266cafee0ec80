using System.Linq;

namespace TelreRen.Helpers.Extensions
{
    public static class StringExtension
    {
        /// <summary>
        /// Joins the non-empty address parts with commas, e.g. "100 Calle Sol, Apt 2, San Juan, 00901".
        /// </summary>
        public static string FormatAddress(string line1, string line2, string city, string zip)
            => string.Join(", ", new[] { line1, line2, city, zip }
                .Where(part => !string.IsNullOrWhiteSpace(part))
                .Select(part => part.Trim()));
    }
}
