using System;
using System.Globalization;
using System.IO;
using Xamarin.Forms;

namespace TelreRen.Helpers.Converters
{
    /// <summary>
    /// A base64-encoded image (e.g. a member card) → an ImageSource; null when there is none.
    /// </summary>
    public class Base64ToImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is string base64) || string.IsNullOrEmpty(base64))
                return null;

            byte[] bytes = System.Convert.FromBase64String(base64);
            return ImageSource.FromStream(() => new MemoryStream(bytes));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            => throw new NotSupportedException();
    }
}
