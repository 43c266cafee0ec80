using Xamarin.Forms;

namespace TelreRen.Styles
{
    public partial class LandeRiaStyle : ResourceDictionary
    {
        public LandeRiaStyle()
        {
            // Loads the same keys as BRANELORStyle; only the two accent colours differ.
            InitializeComponent();
        }
    }
}
