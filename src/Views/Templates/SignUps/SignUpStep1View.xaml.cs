using Xamarin.Forms;

namespace TelreRen.Views.Templates.SignUps
{
    public partial class SignUpStep1View : StackLayout
    {
        public SignUpStep1View()
        {
            // Builds the children in code (SignUpStep1View.Layout.cs); without it the layout stays empty.
            InitializeComponent();
        }
    }
}
