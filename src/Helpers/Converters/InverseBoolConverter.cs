using System;
using System.Globalization;
using Xamarin.Forms;

namespace TelreRen.Helpers.Converters
{
    /// <summary>
    /// true → false and back, e.g. an error label visible while IsValid is false.
    /// </summary>
    public class InverseBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            => !(value is bool boolValue && boolValue);

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            => !(value is bool boolValue && boolValue);
    }
}
