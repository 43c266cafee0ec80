/*
 * Grid cell view whose layout comes from XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelreRen.Views.Templates.Cells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProviderCell : Grid
    {
        public ProviderCell() 
        {
            // Builds the XAML-declared children into this grid.
            InitializeComponent();
        }
    }
}
