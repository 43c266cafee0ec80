/*
 * Persists session and app settings on the device: most values go to Preferences under fixed keys,
 * while the password goes to SecureStorage. Every property reads or writes storage on each access
 * with no in-memory copy. The login, sign-up and logout methods set several properties together,
 * and clearing a session also asks the injected caching service to drop its data.
 */
using TelreRen.Contracts.Data;
using TelreRen.Contracts.General;
using Xamarin.Essentials;

namespace TelreRen.Helpers
{
    public class Settings : ISettings
    {
        #region Constants
        ICachingService _cachingData;

        /// <summary>
        /// Value returned by the string getters when a key has never been stored.
        /// </summary>
        private static readonly string SettingsDefault = string.Empty;

        #endregion

        #region Setting Constants

        private const string TokenKey = "TokenKey";
        private const string UserNameKey = "UserNameKey";
        private const string PasswordKey = "PasswordKey";
        private const string SaveUserNamedKey = "SaveUserNamedKey";
        private const string UseFigerPrintKey = "UseFigerPrintKey";
        private const string IsLoggedInKey = "IsLoggedInKey";
        private const string BRANELORContractNumberKey = "BRANELORContractNumberKey";
        private const string ContractNumberKey = "ContractNumberKey";
        private const string ShowWelcomeMessageKey = "ShowWelcomeMessageKey";
        private const string AccountTypeKey = "AccountTypeKey";
        private const string CountKey = "CountKey";
        private const string CountRecordKey = "CountRecordKey";
        private const string CountCardKey = "CountCardKey";
        private const string CountTePagaKey = "CountTePagaKey";


        #endregion

        public Settings(ICachingService cachingData)
        {
            _cachingData = cachingData;
        }

        public string Token
        {
            get => Preferences.Get(TokenKey, SettingsDefault);
            set => Preferences.Set(TokenKey, value);
        }

        public string UserName
        {
            get => Preferences.Get(UserNameKey, SettingsDefault);
            set => Preferences.Set(UserNameKey, value);
        }

        public string UserNameMasked => (UserName.Length >= 3) ? UserName.Substring(0, 3) + "****" : UserName ?? "";

        public string Password
        {
            get => GetSecureValue(PasswordKey);
            set => SetSecureValue(PasswordKey, value);
        }

        /// <summary>
        /// Migrates the value on first read: if SecureStorage has nothing but Preferences still
        /// holds the key, the plain value is copied into SecureStorage and removed from
        /// Preferences. The caller blocks until the async read finishes.
        /// </summary>
        private static string GetSecureValue(string key)
        {
            var value = SecureStorage.GetAsync(key).GetAwaiter().GetResult();
            if (value == null && Preferences.ContainsKey(key))
            {
                value = Preferences.Get(key, SettingsDefault);
                SetSecureValue(key, value);
            }
            return value ?? SettingsDefault;
        }

        /// <summary>
        /// Deletes any plain Preferences copy first, so a value never stays in both stores; a null
        /// value removes the secure entry instead of storing it.
        /// </summary>
        private static void SetSecureValue(string key, string value)
        {
            Preferences.Remove(key);
            if (value == null)
                SecureStorage.Remove(key);
            else
                SecureStorage.SetAsync(key, value).GetAwaiter().GetResult();
        }

        public bool SaveUserName
        {
            get => Preferences.Get(SaveUserNamedKey, false);
            set => Preferences.Set(SaveUserNamedKey, value);
        }
        
        public bool UseFigerPrint
        {
            get => Preferences.Get(UseFigerPrintKey, false);
            set => Preferences.Set(UseFigerPrintKey, value);
        }

        public bool IsLoggedIn
        {
            get => Preferences.Get(IsLoggedInKey, false);
            set => Preferences.Set(IsLoggedInKey, value);
        }

        public string BRANELORContractNumber
        {
            get => Preferences.Get(BRANELORContractNumberKey, SettingsDefault);
            set => Preferences.Set(BRANELORContractNumberKey, value);
        }

        public string ContractNumber
        {
            get => Preferences.Get(ContractNumberKey, SettingsDefault);
            set => Preferences.Set(ContractNumberKey, value);
        }

        public string AccountType
        {
            get => Preferences.Get(AccountTypeKey, SettingsDefault);
            set => Preferences.Set(AccountTypeKey, value);
        }

        /// <summary>
        /// Comes from Xamarin.Essentials version tracking rather than Preferences, so it is true
        /// only on the app's first launch ever and cannot be set here.
        /// </summary>
        public bool IsFirstTimeUsingApp => VersionTracking.IsFirstLaunchEver;

        public bool ShowWelcomeMessage 
        {
            // Defaults to true, so the welcome message shows until it is turned off.
            get => Preferences.Get(ShowWelcomeMessageKey, true);
            set => Preferences.Set(ShowWelcomeMessageKey, value);
        }

        /// <summary>
        /// Stored as a string; an unset counter reads as an empty string, not zero.
        /// </summary>
        public string Count
        {
            get => Preferences.Get(CountKey, SettingsDefault);
            set => Preferences.Set(CountKey, value);
        }

        public string CountRecord
        {
            get => Preferences.Get(CountRecordKey, SettingsDefault);
            set => Preferences.Set(CountRecordKey, value);
        }

        public string CountCard
        {
            get => Preferences.Get(CountCardKey, SettingsDefault);
            set => Preferences.Set(CountCardKey, value);
        }

        public string CountTePaga
        {
            get => Preferences.Get(CountTePagaKey, SettingsDefault);
            set => Preferences.Set(CountTePagaKey, value);
        }

        /// <summary>
        /// Marks the session as logged in and stores the credentials; the token keeps its type in
        /// front, e.g. tokenType "Bearer" and token "abc" give "Bearer abc".
        /// </summary>
        public void SaveLoginCredentials(string token, string tokenType, string userName, string password, bool userFingerPrint, bool saveUsername, string accountType)
        {
            IsLoggedIn = true;
            Token = $"{tokenType} {token}";
            UserName = userName;
            Password = password;
            SaveUserName = saveUsername;
            AccountType = accountType;
            // Fingerprint login is turned on only if the username is also saved; when
            // userFingerPrint is false the existing setting stays as it was.
            if (userFingerPrint)
                UseFigerPrint = saveUsername;
        }

        /// <summary>
        /// Stores the email as a saved username without marking the session as logged in.
        /// </summary>
        public void SaveSignUpCredentials(string email)
        {
            UserName = email;
            SaveUserName = true;
        }

        /// <summary>
        /// Clears the token and cached data but leaves IsLoggedIn, the username and the password
        /// untouched; Logout also sets IsLoggedIn to false.
        /// </summary>
        public void CleanLoginCredentials()
        {
            Token = string.Empty;

            _cachingData.CleanData();
        }

        public void Logout()
        {
            IsLoggedIn = false;
            Token = string.Empty;
            _cachingData.CleanData();
        }
    }
}
