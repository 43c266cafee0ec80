using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace TelreRen.Views
{
	public partial class ClaimDetailPage : ContentPage
	{
		public ClaimDetailPage()
		{
			// Loads the XAML layout; named elements stay null until this runs.
			InitializeComponent();
		}
	}
}
