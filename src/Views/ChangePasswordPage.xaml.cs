using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelreRen.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChangePasswordPage : ContentPage
    {
        public ChangePasswordPage()
        {
            // Builds the XAML tree, where the x:Reference bindings to each show/hide trigger
            // resolve.
            InitializeComponent();
        }
    }
}
