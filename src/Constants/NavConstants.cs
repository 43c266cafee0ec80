/*
 * Route strings for page navigation. The routes for login, home, introduction and maintenance
 * begin with a slash and are written as absolute paths. The other routes are relative page names.
 * Some routes put the page inside a container segment such as NavigationPage/ or
 * ExtendedNavigationPage/.
 */
namespace TelreRen.Constants
{
    public static class NavConstants
    {
        public const string Login = "/NavigationPage/LoginPage";
        public const string SignUp = "SignUpPage";
        public const string ForgotPassword = "ForgotPasswordPage";
        public const string DialogMessage = "MessagePopUPView";
        /// <summary>
        /// The query string selectedTab=HomePage picks which tab of MainTabbedPage is shown when
        /// the app lands on it.
        /// </summary>
        public const string Home = "/MainTabbedPage?selectedTab=HomePage";
        /// <summary>
        /// Unlike Login, this route wraps its page in NavigationPage but has no leading slash, so
        /// it stays relative.
        /// </summary>
        public const string Settings = "NavigationPage/SettingsPage";
        /// <summary>
        /// SelectList and CardDetail are both pushed inside ExtendedNavigationPage rather than as
        /// bare page names.
        /// </summary>
        public const string SelectList = "ExtendedNavigationPage/SelectListElementPage";
        public const string ProviderDetail = "ProviderDetailPage";
        public const string ProvidersResult = "ProvidersResultPage";
        public const string FavoriteProviders = "FavoriteProvidersPage";
        public const string HospitalsDetail = "HospitalsDetailPage";
        public const string Introduction = "/IntroductionPage";
        public const string ChangePassword = "ChangePasswordPage";
        public const string ChangeSecurityQuestion = "ChangeSecurityQuestionPage";
        public const string RecordResult = "RecordResultPage";
        public const string ClaimDetail = "ClaimDetailPage";
        public const string MemberTotal = "MemberTotalPage";
        public const string Moop = "MoopPage";
        public const string FullMap = "FullMapPage";
        public const string CardDetail = "ExtendedNavigationPage/CardDetailPage";
        public const string TermsAndCondition = "TermsAndConditionPage";
        public const string CoverageCertification = "CoverageCertificationPage";
        public const string MaintenancePage = "/NavigationPage/MaintenancePage";
        public const string TePaga = "TePagaPage";
    }
}
