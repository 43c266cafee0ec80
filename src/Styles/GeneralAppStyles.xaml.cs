using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelreRen.Styles
{
    public partial class GeneralAppStyles : ResourceDictionary
    {
        public GeneralAppStyles()
        {
            // Without this call the dictionary holds none of its styles (GeneralAppStyles.Resources.cs).
            InitializeComponent();
        }
    }
}
