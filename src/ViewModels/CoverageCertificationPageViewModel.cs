/*
 * Fetches the member's coverage certificate as a Base64 PDF, writes it to a local file through the
 * file service, and either shows it or hands it to the platform share sheet. Initialize can
 * instead receive an existing path and a title, and that title becomes part of the saved file
 * name. On Android the display source is a bundled pdf.js viewer page given the path as a query
 * value; elsewhere the path is used directly.
 */
using Acr.UserDialogs;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Prism.Commands;
using Prism.Navigation;
using TelreRen.Contracts.Data;
using TelreRen.Contracts.General;
using TelreRen.Helpers;
using TelreRen.Resources.Resx;
using TelreRen.Services.Data;
using System;
using System.Drawing;
using System.IO;
using System.Net;
using Xamarin.Essentials;

namespace TelreRen.ViewModels
{
    public class CoverageCertificationPageViewModel : BaseViewModel
    {
        #region Variables
        /// <summary>
        /// Bound as the address the page loads; set by Initialize, GetUrl or GetUrlCommand.
        /// </summary>
        public string Source { get => _source; set => SetProperty(ref _source, value); }

        string _source;
        private ICoverCertificationService _coverCertificationService;
        /// <summary>
        /// Title from navigation, appended to the saved file name; when Initialize got no Data it
        /// stays null, and the name then ends after the prefix and a space.
        /// </summary>
        private string name;
        private IFileService _fileService;
        private string path;
        #endregion
        
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="navigationService"></param>
        /// <param name="userDialogs"></param>
        /// <param name="cachingService"></param>
        public CoverageCertificationPageViewModel(INavigationService navigationService, IUserDialogs userDialogs, ICachingService cachingService, IAnalyticsService analyticsService, ICoverCertificationService coverCertificationService, IFileService fileService)
            : base(navigationService, userDialogs, cachingService, analyticsService)
        {
            _coverCertificationService = coverCertificationService;
            _fileService = fileService;
        }



        #region Commands
        public DelegateCommand ShareCommand => new DelegateCommand(async () =>
        {
            try
            {                
                var response = await RunSafe(_coverCertificationService.GetCertificateOfCoveragePdf(), true, "CoverageCertification");
                // The decoded bytes are saved under the prefix plus name with a .pdf extension,
                // replacing any path set by Initialize, so the share uses a freshly downloaded
                // copy.
                path = _fileService?.DownloadAndSaveFromByte(Convert.FromBase64String(response.Result.CoverageCertificationBase64Pdf), $"{GeneralMessagesResource.CoverageShare} {name}", ".pdf");
                var file = new ShareFileRequest();
                file.Title = GeneralMessagesResource.CoverageCoverage;
                file.File = new ShareFile(path);
                // Only iOS tablets get a zero-size anchor at (0, 20) for placing the share sheet;
                // every other device gets Rectangle.Empty.
                file.PresentationSourceBounds = DeviceInfo.Platform == DevicePlatform.iOS && DeviceInfo.Idiom == DeviceIdiom.Tablet
                    ? new System.Drawing.Rectangle(0, 20, 0, 0)
                    : System.Drawing.Rectangle.Empty;

                await Share.RequestAsync(file);
            }
            catch (IOException ex)
            {
                // Any failure here, including a failed download or bad Base64, is sent to crash
                // reporting and the member is told.
                Crashes.TrackError(ex);
                await _userDialogs.AlertAsync(GeneralMessagesResource.ErrorOcurredMessage, GeneralMessagesResource.ErrorOcurred);
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                await _userDialogs.AlertAsync(GeneralMessagesResource.ErrorOcurredMessage, GeneralMessagesResource.ErrorOcurred);
            }
        });
        #endregion

        /// <summary>
        /// Same flow as GetUrlCommand, callable directly. Because it is async void, callers cannot
        /// await it, and a failed or empty response leaves Source unchanged.
        /// </summary>
        public async void GetUrl()
        {
            var response = await RunSafe(_coverCertificationService.GetCertificateOfCoveragePdf(), true, "CoverageCertification");
            if (response.SuccessResult)
                if (!string.IsNullOrEmpty(response.Result?.CoverageCertificationBase64Pdf))
                {
                    path = _fileService?.DownloadAndSaveFromByte(Convert.FromBase64String(response.Result.CoverageCertificationBase64Pdf), $"{GeneralMessagesResource.CoverageShare} {name}", ".pdf");
                    // Example: a path of /data/cert 1.pdf is URL-encoded to %2Fdata%2Fcert+1.pdf
                    // so it stays intact as the viewer's file query value.
                    if (DeviceInfo.Platform == DevicePlatform.Android)
                        Source = "file:///android_asset/pdfjs/web/viewer.html?file=" + WebUtility.UrlEncode(path);
                    else
                        Source = path;
                }
        }


        /// <summary>
        /// Downloads the certificate again on each execution and points Source at the saved copy
        /// only when the response succeeded and carried PDF content.
        /// </summary>
        public DelegateCommand<string> GetUrlCommand => new DelegateCommand<string>(async obj =>
        {            
            var response = await RunSafe(_coverCertificationService.GetCertificateOfCoveragePdf(), true, "CoverageCertification");
            if (response.SuccessResult)
                if (!string.IsNullOrEmpty(response.Result?.CoverageCertificationBase64Pdf))
                {
                    path = _fileService?.DownloadAndSaveFromByte(Convert.FromBase64String(response.Result.CoverageCertificationBase64Pdf), $"{GeneralMessagesResource.CoverageShare} {name}", ".pdf");
                    if (DeviceInfo.Platform == DevicePlatform.Android)
                        Source = "file:///android_asset/pdfjs/web/viewer.html?file=" + WebUtility.UrlEncode(path);
                    else
                        Source = path;
                }
        });

        /// <summary>
        /// Initialize viewmodel
        /// </summary>
        /// <param name="parameters"></param>
        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            // Without a Data entry, path, name and Source stay unset, so nothing is shown until
            // one of the download paths runs.
            if (parameters.ContainsKey("Data"))
            {
                path = $"{parameters["Data"]}";
                name = $"{parameters["Title"]}";
                if (DeviceInfo.Platform == DevicePlatform.Android)
                    Source = "file:///android_asset/pdfjs/web/viewer.html?file=" + WebUtility.UrlEncode(path);
                else
                    Source = path;
            }
        }

        public override void OnAppearing()
        {
            base.OnAppearing();
            _analyticsService.SetScreenName("coverage_download");
        }

    }
}
