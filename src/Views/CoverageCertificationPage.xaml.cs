/*
 * Code-behind for a compiled XAML page; its constructor only loads the page's markup through
 * InitializeComponent.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TelreRen.ViewModels;

namespace TelreRen.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CoverageCertificationPage : ContentPage
    {
        public CoverageCertificationPage()
        {
            InitializeComponent();
        }
    }
}
