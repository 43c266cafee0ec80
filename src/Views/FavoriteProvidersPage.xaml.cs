using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelreRen.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class FavoriteProvidersPage : ContentPage
	{
		public FavoriteProvidersPage()
		{
			// Builds the compiled XAML tree, so MainList and its bindings exist only after this.
			InitializeComponent ();
		}
	}
}
