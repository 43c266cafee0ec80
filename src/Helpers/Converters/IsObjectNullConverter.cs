/*
 * Returns true only for a null value, e.g. to show a placeholder while data is missing; converting
 * back is not supported and throws.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace TelreRen.Helpers.Converters
{
    /// <summary>
    /// true when the value is null.
    /// </summary>
    public class IsObjectNullConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            => value == null;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            => throw new NotSupportedException();
    }
}
