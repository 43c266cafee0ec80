/*
 * Xamarin.Forms page whose controls are defined in its XAML markup.
 */
using Xamarin.Forms;

namespace TelreRen.Views
{
    public partial class HospitalsDetailPage : ContentPage
    {
        public HospitalsDetailPage()
        {
            // Loads the XAML-declared layout; skipping it leaves the page empty.
            InitializeComponent();
        }
    }
}
