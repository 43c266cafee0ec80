/*
 * Stored app settings and session values. It pairs getter-and-setter properties with a few
 * getter-only ones, and has methods that write or clear a login as one group.
 */
namespace TelreRen.Contracts.General
{
    public interface ISettings
    {
        string Token { get; set; }
        string UserName { get; set; }

        /// <summary>
        /// Getter-only, so it is worked out from stored data rather than set directly.
        /// </summary>
        string UserNameMasked { get; }

        string Password { get; set; }
        
        string ContractNumber { get; set; }

        string BRANELORContractNumber { get; set; }

        string AccountType { get; set; }

        bool SaveUserName { get; set; }
        
        bool UseFigerPrint { get; set; }
        
        bool IsLoggedIn { get; set; }
        
        /// <summary>
        /// Getter-only; callers can read it but never set it through this interface.
        /// </summary>
        bool IsFirstTimeUsingApp { get; }

        bool ShowWelcomeMessage { get; set; }
        
        /// <summary>
        /// Takes a tokenType alongside the token, even though Token is exposed as a single string.
        /// </summary>
        void SaveLoginCredentials(string token, string tokenType, string userName, string password,
            bool userFingerPrint, bool saveUsername, string accountType);
        
        void SaveSignUpCredentials(string email);

        void CleanLoginCredentials();
        void Logout();

        /// <summary>
        /// The four count values are strings, not numbers, so callers parse them themselves.
        /// </summary>
        string Count { get; set; }

        string CountRecord { get; set; }

        string CountCard { get; set; }

        string CountTePaga { get; set; }
    }
}
