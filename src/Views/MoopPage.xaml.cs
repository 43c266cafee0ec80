/*
 * Xamarin.Forms content page whose constructor builds its layout from XAML.
 */
namespace TelreRen.Views {
    public partial class MoopPage : global::Xamarin.Forms.ContentPage {
        public MoopPage() {
            // XAML-declared controls exist only after this generated call runs.
            this.InitializeComponent();
        }
    }

}
