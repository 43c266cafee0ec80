using Xamarin.Forms;

namespace TelreRen.Styles
{
    public partial class GeneralAppStyles : ResourceDictionary
    {
        public GeneralAppStyles()
        {
            // Loads the markup styles; skipping it leaves this dictionary empty.
            InitializeComponent();
        }
    }
}
