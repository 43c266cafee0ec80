/*
 * Builds the page's XAML layout, then reshapes its bottom grid for one account type.
 */
using TelreRen.Contracts.General;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelreRen.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RecordResultPage : ContentPage
    {
        public RecordResultPage(ISettings settings)
        {
            // Must run first, because it creates the named elements that the check below modifies.
            InitializeComponent();

            // The comparison is exact and case-sensitive, so only this literal value changes the
            // layout.
            if (settings.AccountType == "Comercial")
            {
                BottomGrid.Children.Remove(MoopButton);
                Grid.SetColumnSpan(MemberTotal, 2);
            }
        }
    }
}
