using System;
using System.Drawing;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Prism.Commands;
using Prism.Navigation;
using TelreRen.Contracts.Data;
using TelreRen.Contracts.General;
using TelreRen.Models;
using TelreRen.Resources.Resx;
using Xamarin.Essentials;
using ShareFileRequest = Xamarin.Essentials.ShareFileRequest;

namespace TelreRen.ViewModels
{
    /// <summary>
    /// Card detail page view model.
    /// </summary>
    public class CardDetailPageViewModel : BaseViewModel
    {
        IOrientationHandler _orientationHandler;
        IFileService _fileService;

        MemberCard data;

        /// <summary>
        /// Gets or sets the data.
        /// </summary>
        public MemberCard Data
        {
            get => data;
            set
            {
                if (Equals(data, value))
                    return;

                data = value;

                RaisePropertyChanged(nameof(Data));
            }
        }

        bool isFlipped;

        /// <summary>
        /// Gets or sets is flipped.
        /// </summary>
        public bool IsFlipped
        {
            get => isFlipped;
            set
            {
                if (isFlipped == value)
                    return;

                isFlipped = value;

                RaisePropertyChanged(nameof(IsFlipped));
            }
        }

        int countCard;

        /// <summary>
        /// Gets or sets the count card.
        /// </summary>
        public int CountCard
        {
            get => countCard;
            set
            {
                if (countCard == value)
                    return;

                countCard = value;

                // This also raises a change for CloseCommand, so bindings re-read its getter and
                // receive a new command instance.
                RaisePropertyChanged(nameof(CloseCommand)); // Se vuelve a actualizar el comando de Back al cerrar la página
                RaisePropertyChanged(nameof(CountCard));
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:TelreRen.ViewModels.CardDetailPageViewModel"/> class.
        /// </summary>
        /// <param name="navigationService">Navigation service.</param>
        /// <param name="orientationHandler">Orientation handler.</param>
        /// <param name="fileService">File service.</param>
        /// <param name="userDialogs">User dialogs.</param>
        /// <param name="cachingService">Caching service.</param>
        /// <param name="analyticsService">Analytics service.</param>
        public CardDetailPageViewModel(INavigationService navigationService,
                                       IOrientationHandler orientationHandler,
                                       IFileService fileService,
                                       IUserDialogs userDialogs,
                                       ICachingService cachingService,
                                       IAnalyticsService analyticsService) : base(navigationService, userDialogs, cachingService, analyticsService)
        {
            _orientationHandler = orientationHandler;
            _fileService = fileService;

            // Phones are locked to landscape on arrival; tablets keep whatever orientation they
            // have. On iOS the lock value passed is PortraitFlipped rather than Landscape.
            if (DeviceInfo.Idiom != DeviceIdiom.Tablet)
            {
                orientationHandler.ForceLandscape();
                Plugin.DeviceOrientation.CrossDeviceOrientation.Current.LockOrientation(DeviceInfo.Platform == DevicePlatform.Android ? Plugin.DeviceOrientation.Abstractions.DeviceOrientations.Landscape :
                                                                                                                                        Plugin.DeviceOrientation.Abstractions.DeviceOrientations.PortraitFlipped);
            }
        }

        /// <summary>
        /// Gets the rotate view command.
        /// </summary>
        public DelegateCommand RotateViewCommand
        {
            get
            {
                return new DelegateCommand(async () =>
                {
                    // The assignment toggles IsFlipped first, and the test then reads the new
                    // value, so the body runs only when the card goes from back to front.
                    // CountCard therefore rises once per return to the front.
                    if (!(IsFlipped = !IsFlipped))
                    {
                        await Task.Run(async () =>
                        {
                            // The increment is marshalled back to the main thread because
                            // PropertyChanged drives the bound view.
                            await Task.Yield();

                            MainThread.BeginInvokeOnMainThread(() =>
                            {
                                CountCard++;
                            });
                        });
                    }
                });
            }
        }

        /// <summary>
        /// The count only advances while the back is showing. As async void, exceptions here cannot
        /// be awaited by the caller.
        /// </summary>
        public async void CallRateMyApp()
        {
            if (IsFlipped)
            {
                await Task.Yield();
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    CountCard++;
                });
            }
        }

        /// <summary>
        /// Gets the close command.
        /// </summary>
        public DelegateCommand CloseCommand
        {
            get
            {
                return new DelegateCommand(() =>
                {
                    // Portrait is restored before leaving the page, on every device idiom, even
                    // though only phones were forced to landscape.
                    _orientationHandler.ForcePortrait();
                    Plugin.DeviceOrientation.CrossDeviceOrientation.Current.LockOrientation(Plugin.DeviceOrientation.Abstractions.DeviceOrientations.Portrait);

                    // The navigation task is not awaited, so the preference write and the
                    // decrement run while the back navigation is still in progress.
                    _navigationService.GoBackAsync(null, true, false);

                    // The count is stored under "CountCardKey" only when it is exactly 1, and it
                    // is read before the decrement below. For example, if CountCard is 1, then 1
                    // is saved and the field drops to 0.
                    if (CountCard == 1)
                    {
                        Preferences.Set("CountCardKey", CountCard);
                    }

                    CountCard--;
                });
            }
        }

        /// <summary>
        /// Gets the share command.
        /// </summary>
        public DelegateCommand ShareCommand
        {
            get
            {
                return new DelegateCommand(async () =>
                {
                    // The image shown is the one shared: the back image while flipped, otherwise
                    // the front. A string that is not valid Base64 throws FormatException here.
                    byte[] imageBytes = Convert.FromBase64String(IsFlipped ? Data.Base64BackImage : Data.Base64CardImage);

                    // A null or empty result means the file could not be saved, and the user gets
                    // an alert instead of the share sheet.
                    string result = _fileService.DownloadAndSaveFromByte(imageBytes, GeneralMessagesResource.CARDNAME + " " + Data.Name, ".jpg");

                    if (!string.IsNullOrEmpty(result))
                    {
                        var shareFile = new ShareFileRequest
                        {
                            Title = GeneralMessagesResource.CARDNAME + " " + Data.Name + ".jpg",
                            File = new ShareFile(result),
                            PresentationSourceBounds = DeviceInfo.Platform == DevicePlatform.iOS && DeviceInfo.Idiom == DeviceIdiom.Tablet ? new Rectangle(0, 20, 0, 0) : System.Drawing.Rectangle.Empty
                        };

                        await Share.RequestAsync(shareFile);
                    }
                    else
                    {
                        await _userDialogs.AlertAsync(GeneralMessagesResource.UnableToShare);

                        return;
                    }
                });
            }
        }

        /// <summary>
        /// Initialize the specified parameters.
        /// </summary>
        /// <param name="parameters">Parameters.</param>
        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);

            // Data is set only when a "Data" parameter was passed. If it is missing, Data stays
            // null and ShareCommand dereferences it.
            if (parameters.ContainsKey("Data"))
            {
                Data = (MemberCard)parameters["Data"];
            }
        }

        /// <summary>
        /// Raises when the view model appears
        /// </summary>
        public override void OnAppearing()
        {
            base.OnAppearing();

            _analyticsService.SetScreenName("Card");
        }
    }
}
