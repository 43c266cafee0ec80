/*
 * Xamarin.Forms page whose constructor only builds its XAML-declared layout.
 */
using Xamarin.Forms;

namespace TelreRen.Views
{
    public partial class IntroductionPage : ContentPage
    {
        public IntroductionPage()
        {
            // Creates the controls declared in this page's XAML markup.
            InitializeComponent();
        }
    }
}
