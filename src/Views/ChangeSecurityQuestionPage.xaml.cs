/*
 * Code-behind for a Xamarin.Forms page whose layout comes from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelreRen.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChangeSecurityQuestionPage : ContentPage
    {
        public ChangeSecurityQuestionPage()
        {
            // Builds the controls declared in the XAML markup.
            InitializeComponent();
        }
    }
}
