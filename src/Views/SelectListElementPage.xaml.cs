/*
 * Code-behind for a Xamarin.Forms page whose XAML layout is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelreRen.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectListElementPage : ContentPage
    {
        public SelectListElementPage()
        {
            // Builds the controls declared in the XAML.
            InitializeComponent();
        }
    }
}
