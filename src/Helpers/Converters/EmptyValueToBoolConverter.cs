using System;
using System.Globalization;
using Xamarin.Forms;

namespace TelreRen.Helpers.Converters
{
    /// <summary>
    /// true when the value has text (neither null nor empty), e.g. to show a label only when it has
    /// something to say.
    /// </summary>
    public class EmptyValueToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            => !string.IsNullOrEmpty(value?.ToString());

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            => throw new NotSupportedException();
    }
}
