/*
 * A date picker that carries an optional placeholder string. The string is kept in a plain field,
 * and a property-change notification is raised whenever the value actually changes.
 */
using System;
using Xamarin.Forms;

namespace TelreRen.Controls
{
    public class ExtendedMaterialDatePicker : DatePicker
    {
        public static readonly BindableProperty PlaceholderProperty = BindableProperty.Create(
        propertyName: "Placeholder",
        returnType: typeof(string),
        declaringType: typeof(ExtendedMaterialDatePicker),
        defaultValue: default(string));

        private string _placeholder;
        public string Placeholder
        {
            get => _placeholder;
            set
            {
                // Ordinal comparison treats null and null as equal, so setting the same value
                // again raises no notification. Any character difference, even just case, counts
                // as a change.
                if (string.Equals(_placeholder, value, StringComparison.Ordinal))
                {
                    return;
                }

                _placeholder = value;
                OnPropertyChanged(nameof(Placeholder));
            }
        }
    }
}
