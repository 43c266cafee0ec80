using Prism.Commands;
using TelreRen.Models;
using Acr.UserDialogs;
using Prism.Navigation;
using TelreRen.Contracts.Data;
using TelreRen.Contracts.General;
using System.Collections.ObjectModel;
using Xamarin.Essentials;

namespace TelreRen.ViewModels
{
    /// <summary>
    /// Map page view model.
    /// </summary>
    public class FullMapPageViewModel : BaseViewModel
    {
        private Hospital hospital;
        private ObservableCollection<MapPin> mapPins;

        /// <summary>
        /// Gets or sets the hospital.
        /// </summary>
        /// <value>The hospital.</value>
        public Hospital Hospital { get => hospital; set { if (Equals (hospital, value)) return; hospital = value; RaisePropertyChanged (nameof (Hospital)); } }

        /// <summary>
        /// Gets or sets the map pins.
        /// </summary>
        /// <value>The map pins.</value>
        public ObservableCollection<MapPin> MapPins { get => mapPins; set { if (Equals (MapPins, value)) return; mapPins = value; RaisePropertyChanged (nameof (MapPins)); } }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:TelreRen.ViewModels.FullMapPageViewModel"/> class.
        /// </summary>
        /// <param name="navigationService">Navigation service.</param>
        /// <param name="userDialogs">User dialogs</param>
        /// <param name="cachingService">Caching service.</param>
        public FullMapPageViewModel (INavigationService navigationService, IUserDialogs userDialogs, ICachingService cachingService, IAnalyticsService analyticsService) : base (navigationService, userDialogs, cachingService, analyticsService)
        {

        }

        /// <summary>
        /// Both parameters are optional; a missing key leaves the current value untouched rather
        /// than clearing it.
        /// </summary>
        public override void Initialize (INavigationParameters parameters)
        {
            base.Initialize (parameters);

            if (parameters.ContainsKey ("Data"))
            {
                // The cast throws if "Data" holds something other than a Hospital.
                Hospital = (Hospital)parameters ["Data"];
                // The page title follows the hospital name, so it changes only when a hospital is
                // passed.
                Title = Hospital.Name;
            }

            if (parameters.ContainsKey ("DataSelected"))
            {
                MapPins = (ObservableCollection<MapPin>)parameters ["DataSelected"];
            }
        }

        public DelegateCommand ShareCommand
        {
            get
            {
                return new DelegateCommand (async () =>
                    {
                        // The Google Maps URL scheme is probed first; when it cannot be opened,
                        // the platform's default maps app is used.
                        bool isGoogleMap = await Launcher.CanOpenAsync ("comgooglemaps://");
                        if (isGoogleMap)
                        {
                            // The query puts the name in parentheses after the coordinates so it
                            // labels the pin, e.g. "?q=10.5,-66.9(Central)": the coordinates are
                            // written with a dot whatever the culture, and the name is escaped.
                            await Launcher.OpenAsync (System.FormattableString.Invariant ($"comgooglemaps://?q={Hospital.Latitude},{Hospital.Longitude}({System.Uri.EscapeDataString (Hospital.Name)})"));
                        }
                        else
                        {
                            // Hospital must be set before this runs; without the "Data" parameter
                            // this line and the one above dereference null.
                            await Map.OpenAsync (Hospital.Latitude, Hospital.Longitude, new MapLaunchOptions
                            {
                                Name = Hospital.Name,
                            });
                        }
                    });
            }
        }

        public override void OnAppearing ()
        {
            base.OnAppearing ();
            // Reported on every appearance, so returning to the page logs the screen again.
            _analyticsService.SetScreenName ("Hospital Map");
        }
    }
}
