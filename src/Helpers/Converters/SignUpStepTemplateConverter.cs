/*
 * Turns the sign-up step number into the ControlTemplate the page shows, reusing two templates
 * built once per converter instance.
 */
using System;
using System.Globalization;
using TelreRen.Views.Templates.SignUps;
using Xamarin.Forms;

namespace TelreRen.Helpers.Converters
{
    /// <summary>
    /// The sign-up step → the page's ControlTemplate: 1 the personal data, 2 the credentials.
    /// </summary>
    public class SignUpStepTemplateConverter : IValueConverter
    {
        private readonly ControlTemplate _step1Template = new ControlTemplate(typeof(SignUpStep1View));
        private readonly ControlTemplate _step2Template = new ControlTemplate(typeof(SignUpStep3View));

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                // Value 1 gives the template of SignUpStep1View and 2 that of SignUpStep3View; any
                // other value, null included, gives null, so no template is applied.
                case 1:
                    return _step1Template;
                case 2:
                    return _step2Template;
                default:
                    return null;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            => throw new NotSupportedException();
    }
}
