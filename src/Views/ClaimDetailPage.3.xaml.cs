using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelreRen.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ClaimDetailPage : ContentPage
    {
        public ClaimDetailPage ()
        {
            // Loads the page's compiled XAML; this constructor sets no binding context.
            InitializeComponent ();
        }
    }
}
