/*
 * Code-behind for a XAML page compiled at build time; it only loads the page's markup.
 */
using TelreRen.Helpers;
using Xamarin.Forms.Xaml;


namespace TelreRen.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ForgotPasswordPage
    {
        public ForgotPasswordPage()
        {
            // Builds the controls declared in the page's XAML.
            InitializeComponent();
        }
    }
}
