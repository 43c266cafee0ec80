using System;
using System.Globalization;
using Xamarin.Forms;

namespace TelreRen.Helpers.Converters
{
    /// <summary>
    /// The popup's MessageType → its icon: a check for success, a cross for errors and the
    /// providers icon for favourites.
    /// </summary>
    public class MessageTypeToIconConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                case MessageType.Error:
                    return ImageSource.FromFile("ic_close");
                case MessageType.Favorites:
                    return ImageSource.FromFile("ic_provider_filled");
                default:
                    return ImageSource.FromFile("ic_check");
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            => throw new NotSupportedException();
    }
}
