/*
 * Adds a tap gesture to the map that forwards each tap to the bindable TappedCommand.
 */
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Maps;

namespace TelreRen.Controls
{
    /// <summary>
    /// A map that runs TappedCommand when tapped (e.g. to open the full-screen map).
    /// </summary>
    public class ExtendedMap : Map
    {
        #region Properties
        /// <summary>
        /// TwoWay by default, so a command set on the view side is also written back to the bound
        /// source.
        /// </summary>
        public static readonly BindableProperty TappedCommandProperty = BindableProperty.Create(
            nameof(TappedCommand),
            typeof(ICommand),
            typeof(ExtendedMap),
            defaultBindingMode: BindingMode.TwoWay);

        public ICommand TappedCommand
        {
            get => (ICommand)GetValue(TappedCommandProperty);
            set => SetValue(TappedCommandProperty, value);
        }
        #endregion

        public ExtendedMap()
        {
            var tapGesture = new TapGestureRecognizer();
            tapGesture.Tapped += (sender, e) =>
            {
                // A null command, or one whose CanExecute(null) is false, makes the tap do
                // nothing.
                if (TappedCommand?.CanExecute(null) == true)
                    TappedCommand.Execute(null);
            };
            GestureRecognizers.Add(tapGesture);
        }
    }
}
