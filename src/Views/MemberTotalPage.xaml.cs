/*
 * Code-behind for a Xamarin.Forms page whose XAML layout is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelreRen.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MemberTotalPage : ContentPage
    {
        public MemberTotalPage()
        {
            // Builds the XAML-defined content, so named elements exist only after this call.
            InitializeComponent();
        }
    }
}
