// Stand-in for Acr.UserDialogs: alerts and confirms go through the top Xamarin.Forms page's DisplayAlert
// (answered by the host); the loading indicator is not shown.
using Xamarin.Forms;

namespace Acr.UserDialogs
{
    public enum MaskType { Black, Clear, Gradient, None }

    public interface IUserDialogs
    {
        Task AlertAsync(string message, string title = null, string okText = null, CancellationToken? cancelToken = null);
        Task<bool> ConfirmAsync(string message, string title = null, string okText = null, string cancelText = null, CancellationToken? cancelToken = null);
        void ShowLoading(string title = null, MaskType? maskType = null);
        void HideLoading();
    }

    public class UserDialogs : IUserDialogs
    {
        public static IUserDialogs Instance { get; set; } = new UserDialogs();

        // The page on top: the last modal page, else the main page.
        internal static Page TopPage
        {
            get
            {
                var main = Application.Current?.MainPage;
                return main?.Navigation.ModalStack.LastOrDefault() ?? main;
            }
        }

        public Task AlertAsync(string message, string title = null, string okText = null, CancellationToken? cancelToken = null) =>
            TopPage?.DisplayAlert(title, message, okText ?? "OK") ?? Task.CompletedTask;

        public Task<bool> ConfirmAsync(string message, string title = null, string okText = null, string cancelText = null, CancellationToken? cancelToken = null) =>
            TopPage?.DisplayAlert(title, message, okText ?? "OK", cancelText ?? "Cancel") ?? Task.FromResult(false);

        public void ShowLoading(string title = null, MaskType? maskType = null) { }
        public void HideLoading() { }
    }
}
