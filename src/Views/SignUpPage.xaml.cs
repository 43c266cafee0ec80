namespace TelreRen.Views
{
	/// <summary>
	/// Sign up page.
	/// </summary>
	public partial class SignUpPage : Xamarin.Forms.ContentPage
	{

		/// <summary>
		/// Initializes a new instance of the <see cref="T:TelreRen.Views.SignUpPage"/> class.
		/// </summary>
		public SignUpPage()
		{
			// Loads the XAML, whose control template then follows the bound Step.
			InitializeComponent();
		}
	}
}
