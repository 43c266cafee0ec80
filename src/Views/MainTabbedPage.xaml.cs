/*
 * Shows tabs and forces portrait orientation, through the injected handler, each time the page
 * appears. It also swaps tab icons so that the current navigation tab shows its selected icon and
 * the tab left behind shows its unselected one.
 */
using TelreRen.Constants;
using TelreRen.Contracts.General;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.PlatformConfiguration;

namespace TelreRen.Views
{
    public partial class MainTabbedPage : Xamarin.Forms.TabbedPage
    {
        IOrientationHandler _orientationHandler;

        protected override void OnAppearing()
        {
            base.OnAppearing();
            _orientationHandler.ForcePortrait();
        }

        public MainTabbedPage(IOrientationHandler orientationHandler)
        {
            InitializeComponent();
            _orientationHandler = orientationHandler;
        }

        /// <summary>
        /// Remembers the last tab given its selected icon, so that icon can be reset when another
        /// tab becomes current.
        /// </summary>
        ExtendedNavigationPage PreviousPage;

        protected override void OnCurrentPageChanged()
        {
            base.OnCurrentPageChanged();
            var currentPage = this.CurrentPage as ExtendedNavigationPage;
            // Tabs that are not ExtendedNavigationPage are skipped, so PreviousPage and every icon
            // stay unchanged.
            if (currentPage != null)
            {
                if (PreviousPage != null)
                {
                    PreviousPage.IconImageSource = PreviousPage.UnSelectedIcon;
                }
                currentPage.IconImageSource = currentPage.SelectedIcon;
                PreviousPage = currentPage;
            }
        }
    }
}
