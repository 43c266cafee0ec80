// Stand-in for Prism 7.2's Prism.Services.IPageDialogService: alerts and action sheets on the current page.
using Prism.Navigation;

namespace Prism.Services
{
    public interface IPageDialogService
    {
        Task DisplayAlertAsync(string title, string message, string cancelButton);
        Task<string> DisplayActionSheetAsync(string title, string cancelButton, string destroyButton, params string[] otherButtons);
    }

    public class PageDialogService : IPageDialogService
    {
        /// <summary>
        /// Shows on the innermost current page, where Prism's service uses the application's
        /// MainPage.
        /// </summary>
        public Task DisplayAlertAsync(string title, string message, string cancelButton) =>
            PageUtilities.CurrentPage().DisplayAlert(title, message, cancelButton);

        public Task<string> DisplayActionSheetAsync(string title, string cancelButton, string destroyButton, params string[] otherButtons) =>
            PageUtilities.CurrentPage().DisplayActionSheet(title, cancelButton, destroyButton, otherButtons);
    }
}
