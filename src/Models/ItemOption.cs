/*
 * Models a selectable option with a title, a description, an optional icon, a current Value and a
 * list of candidate items in Data. Every setter skips unchanged values and otherwise raises
 * PropertyChanged. The constructor assigns through these setters, but no handler can be attached
 * yet, so those events reach no one.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace TelreRen.Models
{
    public class ItemOption : INotifyPropertyChanged
    {
        private string icon;
        private string title;
        private string description;
        private bool isSelected;
        /// <summary>
        /// Value starts as a fresh empty Category rather than null, so reading Value before any
        /// assignment never yields null; this instance is not placed in Data.
        /// </summary>
        private IGeneralItem value = new Category();
        private List<IGeneralItem> data;

        public ItemOption(string title, string description, string icon = null)
        {
            this.Title = title;
            this.Description = description;
            this.Icon = icon;
        }

        public string Icon
        {
            get => icon;
            set
            {
                if (string.Equals(icon, value, StringComparison.Ordinal))
                {
                    return;
                }

                icon = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Icon)));
            }
        }

        public string Title
        {
            get => title;
            set
            {
                if (string.Equals(title, value, StringComparison.Ordinal))
                {
                    return;
                }

                title = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Title)));
            }
        }

        public string Description
        {
            get => description;
            set
            {
                if (string.Equals(description, value, StringComparison.Ordinal))
                {
                    return;
                }

                description = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Description)));
            }
        }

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

        public IGeneralItem Value
        {
            get => this.value;
            set
            {
                // The static Equals compares references here because Category does not override
                // Equals, so assigning a different Category with the same Name and Code still
                // raises the event.
                if (Equals(this.value, value))
                {
                    return;
                }

                this.value = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Value)));
            }
        }

        public List<IGeneralItem> Data
        {
            get => data;
            set
            {
                // Only the list reference is compared, so reassigning the same list after adding
                // items raises nothing, and Add on the list itself never notifies.
                if (Equals(Data, value))
                {
                    return;
                }

                data = value;
                // HasData is computed and has no setter of its own, so it depends on this setter
                // to announce that it may have changed.
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(HasData)));
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Data)));
            }
        }

        /// <summary>
        /// A null Data gives a null Count, and null &gt; 0 is false; an empty list gives false; a
        /// list with one item gives true.
        /// </summary>
        public bool HasData => Data?.Count > 0;

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            PropertyChanged?.Invoke(this, eventArgs);
        }
    }
}
