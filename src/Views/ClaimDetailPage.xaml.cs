/*
 * Code-behind for a compiled-XAML page whose content comes entirely from its markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelreRen.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ClaimDetailPage : ContentPage
    {
        public ClaimDetailPage()
        {
            // This must run first, or the markup is never loaded and the page shows nothing.
            InitializeComponent();
        }
    }
}
