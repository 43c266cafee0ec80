/*
 * Code-behind for a XAML pop-up whose constructor only loads its markup.
 */
using Xamarin.Forms.Xaml;

namespace TelreRen.Views.PopUps
{
    public partial class MessagePopUPView
    {
        public MessagePopUPView()
        {
            // Builds the controls declared in XAML, so they exist before use.
            InitializeComponent();
        }
    }
}
