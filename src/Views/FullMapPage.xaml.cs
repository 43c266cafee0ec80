/*
 * Code-behind for a Xamarin.Forms page whose layout comes from its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelreRen.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FullMapPage : ContentPage
    {
        public FullMapPage()
        {
            // Loads the controls declared in the XAML into this page.
            InitializeComponent();
        }
    }
}
