/*
 * Xamarin.Forms page whose content is defined in compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelreRen.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProvidersPage : ContentPage
    {
        public ProvidersPage()
        {
            // Builds the XAML content; named elements are null before this runs.
            InitializeComponent();
        }
    }
}
