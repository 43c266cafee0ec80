// Stand-in for Plugin.Fingerprint: the sensor is chosen by BIOMETRY (none | fingerprint | face); a scan is asked
// through the top page's DisplayActionSheet (answered by the host): "Succeeded", "Failed" or "Cancel".
using Acr.UserDialogs;
using Plugin.Fingerprint.Abstractions;

namespace Plugin.Fingerprint.Abstractions
{
    public enum AuthenticationType { None, Fingerprint, Face }

    public enum FingerprintAuthenticationResultStatus { Unknown, Succeeded, Failed, Canceled, NotAvailable }

    public class FingerprintAuthenticationResult
    {
        public FingerprintAuthenticationResultStatus Status { get; set; }
        public bool Authenticated => Status == FingerprintAuthenticationResultStatus.Succeeded;
        public string ErrorMessage { get; set; }
    }

    public class AuthenticationRequestConfiguration
    {
        public AuthenticationRequestConfiguration(string title, string reason) { Title = title; Reason = reason; }
        public string Title { get; }
        public string Reason { get; }
    }

    public interface IFingerprint
    {
        Task<AuthenticationType> GetAuthenticationTypeAsync();
        Task<bool> IsAvailableAsync(bool allowAlternativeAuthentication = false);
        Task<FingerprintAuthenticationResult> AuthenticateAsync(AuthenticationRequestConfiguration authRequestConfig, CancellationToken cancellationToken = default);
    }
}

namespace Plugin.Fingerprint
{
    public static class CrossFingerprint
    {
        public static IFingerprint Current { get; } = new FingerprintImplementation();
    }

    public class FingerprintImplementation : IFingerprint
    {
        static AuthenticationType Sensor => (Environment.GetEnvironmentVariable("BIOMETRY") ?? "").Trim().ToLowerInvariant() switch
        {
            "fingerprint" => AuthenticationType.Fingerprint,
            "face" => AuthenticationType.Face,
            _ => AuthenticationType.None
        };

        public Task<AuthenticationType> GetAuthenticationTypeAsync() => Task.FromResult(Sensor);

        /// <summary>
        /// The allowAlternativeAuthentication argument is ignored here, so only BIOMETRY decides,
        /// while the plugin can also report a device secured by PIN or passcode as available when
        /// it is true.
        /// </summary>
        public Task<bool> IsAvailableAsync(bool allowAlternativeAuthentication = false) => Task.FromResult(Sensor != AuthenticationType.None);

        public async Task<FingerprintAuthenticationResult> AuthenticateAsync(AuthenticationRequestConfiguration authRequestConfig, CancellationToken cancellationToken = default)
        {
            var page = UserDialogs.TopPage;
            if (Sensor == AuthenticationType.None || page == null)
                return new FingerprintAuthenticationResult { Status = FingerprintAuthenticationResultStatus.NotAvailable };
            if (cancellationToken.IsCancellationRequested)
                return new FingerprintAuthenticationResult { Status = FingerprintAuthenticationResultStatus.Canceled };

            // Only the title reaches the sheet; the reason, which the plugin shows in the system
            // prompt, is never displayed.
            var sheet = page.DisplayActionSheet(authRequestConfig?.Title, "Cancel", null, "Succeeded", "Failed");
            var done = await Task.WhenAny(sheet, Task.Delay(Timeout.Infinite, cancellationToken));
            var status = done != sheet ? FingerprintAuthenticationResultStatus.Canceled : sheet.Result switch
            {
                "Succeeded" => FingerprintAuthenticationResultStatus.Succeeded,
                "Failed" => FingerprintAuthenticationResultStatus.Failed,
                _ => FingerprintAuthenticationResultStatus.Canceled
            };
            return new FingerprintAuthenticationResult { Status = status };
        }
    }
}
