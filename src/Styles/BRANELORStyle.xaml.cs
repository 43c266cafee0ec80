using Xamarin.Forms;

namespace TelreRen.Styles
{
    public partial class BRANELORStyle : ResourceDictionary
    {
        public BRANELORStyle()
        {
            // Loads keys shared with LandeRiaStyle; alpha CC is 204/255, about 80%.
            InitializeComponent();
        }
    }
}
