using System;
using Xamarin.Forms;

namespace TelreRen.Helpers.Behaviours
{
    /// <summary>
    /// Shows an entry's validation state: while IsValid is false its text and placeholder take the
    /// app's ErrorColor. Behaviors don't inherit a BindingContext, so the entry's is passed on.
    /// </summary>
    public class EntryLineValidationBehaviour : Behavior<Entry>
    {
        #region Properties
        public static readonly BindableProperty IsValidProperty = BindableProperty.Create(
            nameof(IsValid),
            typeof(bool),
            typeof(EntryLineValidationBehaviour),
            true,
            propertyChanged: (bindable, oldValue, newValue) => ((EntryLineValidationBehaviour)bindable).UpdateColors());

        public bool IsValid
        {
            get => (bool)GetValue(IsValidProperty);
            set => SetValue(IsValidProperty, value);
        }
        #endregion

        private Entry _entry;
        private bool _isMarked;
        private Color _textColor;
        private Color _placeholderColor;

        protected override void OnAttachedTo(Entry bindable)
        {
            base.OnAttachedTo(bindable);

            _entry = bindable;
            BindingContext = bindable.BindingContext;
            bindable.BindingContextChanged += SyncBindingContext;
            UpdateColors();
        }

        protected override void OnDetachingFrom(Entry bindable)
        {
            bindable.BindingContextChanged -= SyncBindingContext;
            BindingContext = null;
            _entry = null;

            base.OnDetachingFrom(bindable);
        }

        private void SyncBindingContext(object sender, EventArgs e)
            => BindingContext = _entry?.BindingContext;

        /// <summary>
        /// Marks the entry in the error colour while invalid, and gives it back its own colours
        /// once valid again.
        /// </summary>
        private void UpdateColors()
        {
            if (_entry == null || IsValid != _isMarked)
                return;

            if (IsValid)
            {
                _entry.TextColor = _textColor;
                _entry.PlaceholderColor = _placeholderColor;
            }
            else
            {
                Color errorColor = Color.Red;
                if (Application.Current?.Resources.TryGetValue("ErrorColor", out object color) == true && color is Color appColor)
                    errorColor = appColor;

                _textColor = _entry.TextColor;
                _placeholderColor = _entry.PlaceholderColor;
                _entry.TextColor = errorColor;
                _entry.PlaceholderColor = errorColor;
            }
            _isMarked = !IsValid;
        }
    }
}
