/*
 * Named string constants for analytics, grouped by app area in regions. Values named ...ScreenName
 * are title-style text with spaces. Values named ...Param are short lowercase keys, mostly
 * snake_case. All are const, so each value is copied into every assembly that uses it at compile
 * time, and changing one needs those assemblies rebuilt. Two constants, ScreenAppeared and
 * ScreenNameParam, sit outside any region at the end.
 */
namespace TelreRen.Constants
{
    public static class AnalyticsConstants
    {
        #region Login
        /// <summary>
        /// The login region has one screen name, Login, and a group of keys for the actions taken
        /// from that screen.
        /// </summary>
        public const string LoginScreenName = "Login";
        public const string LoginParam = "login";
        public const string LogoutParam = "logout";
        public const string ForgotParam = "forgot";
        public const string SignUpParam = "signup";
        public const string EmailParam = "email";
        /// <summary>
        /// Key for the fast-login choice, which is distinct from the plain login key above.
        /// </summary>
        public const string UseFastLoginParam = "use_fast_login";

        /// <summary>
        /// Registration is split into two screen names: step 1 for personal information and step 2
        /// for credentials.
        /// </summary>
        public const string RegisterStep1ScreenName = "Registration Personal Information";
        public const string RegisterStep2ScreenName = "Registration Credentials";

        public const string RegistrationTermsAndConditionParam = "registration_terms_and_conditions";
        public const string RegistrationSubmitParam = "registration_submit";
        public const string RegistrationConfirmationParam = "registration_confirmation";
        /// <summary>
        /// This value is camelCase, not snake_case like its neighbours, so any comparison against
        /// it must use it exactly as written.
        /// </summary>
        public const string RegistrationPersonalInfoNextParam = "registrationPersonalInformationNext";
        public const string GenderParam = "gender";

        #endregion


        #region Home

        public const string HomeScreenName = "Home";

        /// <summary>
        /// The constant is called CoverageParam, but its value is "coverage_download"; callers get
        /// the value, not the name.
        /// </summary>
        public const string CoverageParam = "coverage_download";
        public const string FavoritesParam = "favorites";
        public const string MedilineaParam = "medilinea";
        public const string TelehealthParam = "telehealth";
        public const string CardParam = "card";
        /// <summary>
        /// The casing here is inconsistent: accessmedilinea_phone is all lowercase, while the MD
        /// variants have a capital M. String comparison is case-sensitive, so the values must be
        /// used exactly as written.
        /// </summary>
        public const string MedilineaPhoneParam = "accessmedilinea_phone";
        public const string MedilineaMDPhoneParam = "accessMedilineamd_phone";
        public const string MedilineaMDOnlineParam = "accessMedilineamd_online";
        public const string TelecarePhoneParam = "accesstelecare_phone";
        public const string TelecareOnlineParam = "accesstelecare_online";
        #endregion

        #region Card

        public const string CardScreenName = "Card";
        #endregion

        #region Favorites

        public const string FavoritesScreenName = "Favorites";
        #endregion


        #region T&&P

        public const string TePagaScreenName = "TePaga";

        /// <summary>
        /// These keys are camelCase joined by an underscore, unlike the lowercase snake_case keys
        /// elsewhere.
        /// </summary>
        public const string AccessTepaUnavalilabePhone = "accessTepaUnavalilabe_phone";
        public const string AccessTepaUnavalilabeEmail = "accessTepaUnavalilabe_email";

        #endregion


        #region Medical Services History

        /// <summary>
        /// Medical history has five separate screen names: overview, list, detail, totals and MOOP.
        /// </summary>
        public const string MedicalHistoryScreenName = "Medical History";
        public const string MedicalHistoryListScreenName = "Medical History List";
        public const string MedicalHistoryDetailScreenName = "Medical History Detail";
        public const string MedicalHistoryTotalScreenName = "Medical History Totals";
        public const string MedicalHistoryMoopScreenName = "Medical History MOOP";

        /// <summary>
        /// The type keys are medical, dental and pharmacy; the search, download, totals and MOOP
        /// actions have their own prefixed keys.
        /// </summary>
        public const string MedicalTypeParam = "medical";
        public const string DentalTypeParam = "dental";
        public const string PharmacyTypeParam = "pharmacy";
        public const string MedicalSearchParam = "medical_history_search";
        public const string MedicalDownloadParam = "medical_history_download";
        public const string MedicalTotalParam = "medical_history_totals";
        public const string MedicalMoopParam = "medical_history_moop";
        #endregion

        #region Providers
        public const string ProvidersScreenName = "Providers";
        public const string ProviderListScreenName = "Provider List";
        public const string ProviderDetailScreenName = "Provider Detail";

        public const string CategoryParam = "category";
        public const string SpecialtyParam = "specialty";
        public const string CityParam = "city";
        /// <summary>
        /// The constant is called NameParam, but its value is "first_name".
        /// </summary>
        public const string NameParam = "first_name";
        public const string ProviderResetParam = "provider_reset";
        public const string ProvidersSearchParam = "providers_search";

        public const string ProviderAddFavoriteParam = "provider_favorite_add";
        public const string ProviderRemoveFavoriteParam = "provider_favorite_remove";
        public const string ProviderCallParam = "provider_call";
        public const string ProviderShareParam = "provider_share";
        #endregion

        #region Hospitals

        public const string HospitalsScreenName = "Hospitals";
        public const string HospitalsListScreenName = "Hospital List";
        public const string HospitalDetailScreenName = "Hospital Detail";
        public const string HospitalMapScreenName = "Hospital Map";

        /// <summary>
        /// Hospital searches are logged either by city or by distance, and there are separate keys
        /// for share, call and directions.
        /// </summary>
        public const string HospitalsByCityParam = "hospital_by_city";
        public const string HospitalsByDistanceParam = "hospital_by_distance";
        public const string HospitalsShareParam = "hospital_share";
        public const string HospitalsCallParam = "hospital_call";
        public const string HospitalsDirectionsParam = "hospital_directions";
        #endregion

        #region Settings

        public const string SettingsScreenName = "Settings";
        public const string UpdatePasswordScreenName = "Update Password";
        public const string UpdateSecurityQuestionsScreenName = "Update Security Questions";

        public const string SettingsParam = "settings";
        public const string UpdatePasswordParam = "update_password";
        public const string UpdateAnswersParam = "update_answers";
        public const string EmailSupportParam = "email_support";
        public const string EmailFeedbackParam = "email_feedback";

        /// <summary>
        /// The rate, policy, terms and four social-network keys are plain lowercase words.
        /// </summary>
        public const string RateAppParam = "rate_app";
        public const string PrivacyPolicyParam = "privacy_policy";
        public const string TermsAndConditionParam = "terms_and_conditions";
        public const string FacebookParam = "facebook";
        public const string TwitterParam = "twitter";
        public const string LinkedinParam = "linkedin";
        public const string YoutubeParam = "youtube";

        #endregion

        /// <summary>
        /// ScreenAppeared is title-style text, like the screen names, while ScreenNameParam is a
        /// snake_case key, like the params.
        /// </summary>
        public const string ScreenAppeared = "Screen Appeared";
        public const string ScreenNameParam = "screen_name";
    }
}
