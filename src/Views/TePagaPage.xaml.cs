/*
 * Xamarin.Forms page with no code-behind logic; its XAML layout is compiled at build time.
 */
using TelreRen.Helpers;
using TelreRen.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelreRen.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TePagaPage : ContentPage
    {
        public TePagaPage()
        {
            // Loads the XAML controls; named elements stay null until this call runs.
            InitializeComponent();
        }
    }
}
