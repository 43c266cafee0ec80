/*
 * Upper-cases any value's text with the binding's culture, or the current culture when none is
 * given; null stays null, and converting back throws.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace TelreRen.Helpers.Converters
{
    /// <summary>
    /// Text → the same text in upper case.
    /// </summary>
    public class ToUpperConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            => value?.ToString().ToUpper(culture ?? CultureInfo.CurrentCulture);

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            => throw new NotSupportedException();
    }
}
