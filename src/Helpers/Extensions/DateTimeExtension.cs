using System;
using System.Globalization;

namespace TelreRen.Helpers.Extensions
{
    public static class DateTimeExtension
    {
        /// <summary>
        /// The server's date format.
        /// </summary>
        private const string ServerDateFormat = "yyyy-MM-dd";

        /// <summary>
        /// Formats a date for the API's query strings, e.g. the history's from/to.
        /// </summary>
        public static string ToAppFormt(this DateTime date)
            => date.ToString(ServerDateFormat, CultureInfo.InvariantCulture);

        /// <summary>
        /// Formats the birth date sent with the sign-up calls.
        /// </summary>
        public static string ToSignUpFormt(this DateTime date)
            => date.ToString(ServerDateFormat, CultureInfo.InvariantCulture);

        /// <summary>
        /// The date a date picker starts on: the given day without its time. IsDateEmptyRule treats
        /// it as "not picked".
        /// </summary>
        public static DateTime GetDefaultDate(this DateTime date)
            => date.Date;
    }
}
