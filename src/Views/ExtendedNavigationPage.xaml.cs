/*
 * Wraps a root page in a navigation page and holds two icon names, one for the selected state and
 * one for the unselected state, raising a property-changed notice when either one changes.
 */
using System;
using Xamarin.Forms;

namespace TelreRen.Views
{
    public partial class ExtendedNavigationPage : NavigationPage
    {
        string _unSelectedIcon, _selectedIcon;
        public string UnSelectedIcon
        {
            get => _unSelectedIcon;
            set
            {
                // Ordinal check: setting the same string again returns without notifying, while a
                // case-only difference counts as a change.
                if (String.Equals(_unSelectedIcon, value, StringComparison.Ordinal))
                    return;

                _unSelectedIcon = value;
                OnPropertyChanged();
            }
        }

        public string SelectedIcon
        {
            get => _selectedIcon;
            set
            {
                if (String.Equals(_selectedIcon, value, StringComparison.Ordinal))
                    return;

                _selectedIcon = value;
                OnPropertyChanged();
            }
        }

        public ExtendedNavigationPage (Page page) : base(page)
        {
            InitializeComponent ();
        }
    }
}
