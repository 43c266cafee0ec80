/*
 * Code-behind for a Xamarin.Forms page that shows a hospital list and rebinds it when the
 * segmented tab changes, choosing between city-grouped and flat data by binding path.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using TelreRen.Resources.Resx;
using TelreRen.Models;
using TelreRen.Controls;

namespace TelreRen.Views
{
    public partial class HospitalsPage : ContentPage
    {

        public HospitalsPage()
        {
            InitializeComponent();
        }

        private void Segment_SelectedItemChanged(object sender, SelectedItemChangedEventArgs e)
        {
            TabOption selectedTab = (TabOption)Segment.ItemSelected;
            // The tab is matched by its localized name, so only the ByCity tab gets grouped data;
            // every other tab shows the flat list.
            if (selectedTab.Name == GeneralMessagesResource.ByCity)
            {
                HospitalsList.SetBinding(ItemsView<Xamarin.Forms.Cell>.ItemsSourceProperty, "FilteredGroupedData");
            }
            else
            {
                HospitalsList.SetBinding(ItemsView<Xamarin.Forms.Cell>.ItemsSourceProperty, "FilteredData");
            }
        }

        private void Search_Unfocused(object sender, FocusEventArgs e)
        {
        }

        private void Search_Focused(object sender, FocusEventArgs e)
        {
        }

    }
}
