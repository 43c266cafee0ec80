/*
 * Shows one hospital received through navigation and lets the user call it, share it as a contact
 * file, open directions, expand its map or return it to the previous page. Initialize reads the
 * "Data" parameter and derives HospitalLocation and a one-pin MapPins list from it, and every
 * command reads Hospital, so the commands depend on Initialize having received data. Each command
 * property is expression-bodied, so every read builds a new command instance.
 */
using System;
using System.Collections.ObjectModel;
using Acr.UserDialogs;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services.Dialogs;
using TelreRen.Contracts.Data;
using TelreRen.Contracts.General;
using TelreRen.Helpers;
using TelreRen.Helpers.Extensions;
using TelreRen.Models;
using TelreRen.Resources.Resx;
using Xamarin.Essentials;
using Xamarin.Forms.Maps;

namespace TelreRen.ViewModels
{
    public class HospitalsDetailPageViewModel : BaseViewModel
    {
        /// <summary>
        /// Used only by CallCommand to show its error popup.
        /// </summary>
        private IDialogService DialogService;
        private Hospital _data;
        private Position _hospitalLocation;
        private ObservableCollection<MapPin> _mapPins;

        public HospitalsDetailPageViewModel(INavigationService navigationService, IDialogService dialogService, IUserDialogs userDialogs, ICachingService cachingService, IAnalyticsService analyticsService) : base(navigationService, userDialogs, cachingService, analyticsService)
        {
            DialogService = dialogService;
        }

        public Hospital Hospital
        {
            get => _data;
            set 
            {
                if (Equals(_data, value))
                {
                    return;
                }

                _data = value;
                // CallCommand is raised too because reading it again hands the binding a fresh
                // command built around the new hospital.
                RaisePropertyChanged(nameof(CallCommand));
                RaisePropertyChanged(nameof(Hospital));
            }
        }

     
        public Position HospitalLocation
        {
            get => _hospitalLocation;
            set 
            {
                // Position compares by coordinates, so assigning the same latitude and longitude
                // again raises no change.
                if (_hospitalLocation == value)
                {
                    return;
                }
                _hospitalLocation = value;
                RaisePropertyChanged(nameof(HospitalLocation));
            }
        }

        public ObservableCollection<MapPin> MapPins
        {
            get => _mapPins;
            set 
            {
                if (Equals(_mapPins, value))
                {
                    return;
                }
                _mapPins = value;
                RaisePropertyChanged(nameof(MapPins));
            }
        }

        /// <summary>
        /// Goes back rather than forward, handing the chosen hospital as "DataSelected" together
        /// with the current Title to the page underneath.
        /// </summary>
        public DelegateCommand<Hospital> SelectItemCommand => new DelegateCommand<Hospital>(async (Hospital obj) =>
        {
            var navigationParameters = new NavigationParameters
            {
                { "DataSelected", obj },
                { "Title", Title }
            };
            await _navigationService.GoBackAsync(navigationParameters);
        });

        /// <summary>
        /// The command parameter is ignored; FullMapPage receives the hospital under "Data" and the
        /// pin list under "DataSelected".
        /// </summary>
        public DelegateCommand<object> MapSelectedCommand => new DelegateCommand<object>(async (param) =>
        {
            var navigationParameters = new NavigationParameters
            {
                { "Data", this.Hospital },
                { "DataSelected", MapPins }
            };
            await _navigationService.NavigateAsync("FullMapPage", navigationParameters);
        });

        public DelegateCommand ShareCommand => new DelegateCommand(async () =>
        {
            var request = new ShareFileRequest();
            request.Title = Title;
            // Hospital.Name fills three of the helper's arguments and two are left empty; the
            // resulting file is what the share sheet offers.
            request.File = new ShareFile(VcfFileHelper.CreateFile(Hospital.Name, string.Empty, string.Empty, Hospital.Name, Hospital.Name, Hospital.Phone, Hospital.AddressLine1, Hospital.AddressLine2, Hospital.City, Hospital.State, Hospital.ZipCode));
            await Share.RequestAsync(request);
        });

        public DelegateCommand CallCommand => new DelegateCommand(() =>
        {
            try
            {
                // Hyphens are stripped before dialing, e.g. "800-555-0100" becomes "8005550100";
                // each catch branch below shows the same error popup, and its close callback does
                // nothing.
                PhoneDialer.Open((Hospital.Phone).Replace("-", ""));
            }
            catch (ArgumentNullException anEx)
            {
                // Phone number was null or white space
                DialogService.ShowDialog("MessagePopUPView", new MessageBuilder(MessageType.Error,
                            string.Empty,
                            GeneralMessagesResource.ErrorMakingCall,
                            GeneralMessagesResource.Ok,
                            null, Helpers.Action.None),
                            (param) =>
                            {
                                return;
                            }
                        );
            }
            catch (FeatureNotSupportedException ex)
            {
                // Phone Dialer is not supported on this device.
                DialogService.ShowDialog("MessagePopUPView", new MessageBuilder(MessageType.Error,
                            string.Empty,
                            GeneralMessagesResource.ErrorMakingCall,
                            GeneralMessagesResource.Ok,
                            null, Helpers.Action.None),
                            (param) =>
                            {
                                return;
                            }
                        );
            }
            catch (Exception ex)
            {
                // Other error has occurred.
                DialogService.ShowDialog("MessagePopUPView", new MessageBuilder(MessageType.Error,
                            string.Empty,
                            GeneralMessagesResource.ErrorMakingCall,
                            GeneralMessagesResource.Ok,
                            null, Helpers.Action.None),
                            (param) =>
                            {
                                return;
                            }
                            );
            }
            return;
        });

        public DelegateCommand TakeMeThereCommand => new DelegateCommand(async () =>
        {
            // Uses the Google Maps app URL scheme when the device can open it, otherwise the
            // platform map app through Xamarin.Essentials.
            if(await Launcher.CanOpenAsync("comgooglemaps://"))
            {
                await Launcher.OpenAsync(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}?q={1},{2}({3})", "comgooglemaps://", this.HospitalLocation.Latitude, this.HospitalLocation.Longitude, Uri.EscapeDataString(Hospital.Name)));
            }
            else
            {
                await Xamarin.Essentials.Map.OpenAsync(this.HospitalLocation.Latitude, this.HospitalLocation.Longitude, new MapLaunchOptions { Name = Hospital.Name });
            }
        });
        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            // Without a "Data" entry, Hospital, HospitalLocation and MapPins are left as they
            // were.
            if (parameters.ContainsKey("Data"))
            {
                Hospital = (Hospital)parameters["Data"];
                // Set after Hospital because it reads its coordinates, and MapPins below reads
                // HospitalLocation in turn.
                HospitalLocation = new Position(Hospital.Latitude, Hospital.Longitude);
                MapPins = new ObservableCollection<MapPin>
                {
                    new MapPin
                    {
                        Position = HospitalLocation,
                        Address = Hospital.AddressLine1,
                        Description = Hospital.Name
                    }
                };
            }
        }

        public override void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, so returning from FullMapPage logs this screen again.
            _analyticsService.SetScreenName("Hospital Detail");
        }


    }
}
