using System.ComponentModel;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace TelreRen.Helpers
{
    /// <summary>
    /// Toggles a password entry between hidden and shown from an ImageButton's Clicked event.
    /// A TriggerAction is not a BindableObject, so HidePassword notifies through
    /// INotifyPropertyChanged; the entry binds IsPassword to it by x:Reference.
    /// </summary>
    public class ShowPasswordTriggerAction : TriggerAction<ImageButton>, INotifyPropertyChanged
    {
        private bool _hidePassword = true;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The button's icon while the password is shown.
        /// </summary>
        public string ShowIcon { get; set; }

        /// <summary>
        /// The button's icon while the password is hidden.
        /// </summary>
        public string HideIcon { get; set; }

        public bool HidePassword
        {
            get => _hidePassword;
            set
            {
                if (_hidePassword == value)
                    return;

                _hidePassword = value;
                OnPropertyChanged();
            }
        }

        protected override void Invoke(ImageButton sender)
        {
            HidePassword = !HidePassword;
            sender.Source = HidePassword ? HideIcon : ShowIcon;
        }

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
            => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}
