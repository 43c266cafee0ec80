/*
 * Xamarin.Forms content page whose layout and controls come from its XAML, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelreRen.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TermsAndConditionPage : ContentPage
    {
        public TermsAndConditionPage()
        {
            // Loads the XAML-defined content; named elements are unset until this call runs.
            InitializeComponent();
        }
    }
}
