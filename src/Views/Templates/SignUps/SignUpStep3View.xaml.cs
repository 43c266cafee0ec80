using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace TelreRen.Views.Templates.SignUps
{
    public partial class SignUpStep3View : StackLayout
    {
        public SignUpStep3View()
        {
            InitializeComponent();
        }
    }
}
