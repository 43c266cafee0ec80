/*
 * Code-behind for a XAML page compiled ahead of time; the constructor only builds the
 * markup-defined UI.
 */
using Prism.Navigation;
using Prism.Navigation.Xaml;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelreRen.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CardDetailPage : ContentPage
    {
        public CardDetailPage()
        {
            InitializeComponent();
        }
    }
}
