/*
 * Shows either FrontView or BackView as its Content, choosing by IsFlipped. A change to any of the
 * three properties picks the face again. A tap toggles IsFlipped, which the TwoWay binding writes
 * back to the view model.
 */
using Xamarin.Forms;

namespace TelreRen.Controls
{
    /// <summary>
    /// A card with two faces: shows FrontView, or BackView while IsFlipped. A tap on the card
    /// flips it, as does setting IsFlipped (bound TwoWay to the view model).
    /// </summary>
    public class XFFlipView : ContentView
    {
        #region Properties
        public static readonly BindableProperty IsFlippedProperty = BindableProperty.Create(
            nameof(IsFlipped),
            typeof(bool),
            typeof(XFFlipView),
            false,
            BindingMode.TwoWay,
            propertyChanged: (bindable, oldValue, newValue) => ((XFFlipView)bindable).ShowFace());

        public static readonly BindableProperty FrontViewProperty = BindableProperty.Create(
            nameof(FrontView),
            typeof(View),
            typeof(XFFlipView),
            propertyChanged: (bindable, oldValue, newValue) => ((XFFlipView)bindable).ShowFace());

        public static readonly BindableProperty BackViewProperty = BindableProperty.Create(
            nameof(BackView),
            typeof(View),
            typeof(XFFlipView),
            propertyChanged: (bindable, oldValue, newValue) => ((XFFlipView)bindable).ShowFace());

        public bool IsFlipped
        {
            get => (bool)GetValue(IsFlippedProperty);
            set => SetValue(IsFlippedProperty, value);
        }

        public View FrontView
        {
            get => (View)GetValue(FrontViewProperty);
            set => SetValue(FrontViewProperty, value);
        }

        public View BackView
        {
            get => (View)GetValue(BackViewProperty);
            set => SetValue(BackViewProperty, value);
        }
        #endregion

        /// <summary>
        /// The constructor sets no Content, so the card stays empty until one of the properties
        /// changes, e.g. when FrontView is assigned.
        /// </summary>
        public XFFlipView()
        {
            var tapGesture = new TapGestureRecognizer();
            // Toggling through the property rather than Content keeps the shown face and the bound
            // value in step.
            tapGesture.Tapped += (sender, e) => IsFlipped = !IsFlipped;
            GestureRecognizers.Add(tapGesture);
        }

        /// <summary>
        /// With IsFlipped true but BackView null, the card shows nothing.
        /// </summary>
        private void ShowFace()
            => Content = IsFlipped ? BackView : FrontView;
    }
}
