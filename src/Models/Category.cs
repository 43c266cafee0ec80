/*
 * Holds a named, coded item and whether it is selected, raising PropertyChanged only when a value
 * actually changes. Newtonsoft.Json maps Name and Code to the JSON keys "Category" and
 * "CategoryGroupCode".
 */
using System;
using System.ComponentModel;
using Newtonsoft.Json;

namespace TelreRen.Models
{
    public class Category : IGeneralItem, INotifyPropertyChanged
    {
        private string name;
        private string code;
        private bool isSelected;

        [JsonProperty("Category")]
        public string Name
        {
            get => name;
            set
            {
                // Ordinal comparison is case-sensitive, so changing "a" to "A" raises the event,
                // while setting null over null returns without one.
                if (string.Equals(name, value, StringComparison.Ordinal))
                {
                    return;
                }

                name = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Name)));
            }
        }

        [JsonProperty("CategoryGroupCode")]
        public string Code
        {
            get => code;
            set
            {
                if (string.Equals(code, value, StringComparison.Ordinal))
                {
                    return;
                }

                code = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Code)));
            }
        }

        /// <summary>
        /// Without a JsonProperty attribute, Newtonsoft.Json uses the property name "IsSelected" as
        /// the JSON key.
        /// </summary>
        public bool IsSelected
        {
            get => isSelected;
            set
            {
                if (isSelected == value)
                {
                    return;
                }

                isSelected = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(IsSelected)));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            // With no subscribers the null-conditional makes this a no-op.
            PropertyChanged?.Invoke(this, eventArgs);
        }
    }
}
