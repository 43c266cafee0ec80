namespace TelreRen.Resources.Resx {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    ///   Written by hand: holds the keys that code reads as properties; keys used only through
    ///   TranslateExtension live in the .resx alone.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class GeneralMessagesResource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal GeneralMessagesResource() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("TelreRen.Resources.Resx.GeneralMessagesResource", typeof(GeneralMessagesResource).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string AcceptTermsAndCondition {
            get {
                return ResourceManager.GetString("AcceptTermsAndCondition", resourceCulture);
            }
        }
        
        public static string Add {
            get {
                return ResourceManager.GetString("Add", resourceCulture);
            }
        }
        
        public static string AddToFavoriteProvider {
            get {
                return ResourceManager.GetString("AddToFavoriteProvider", resourceCulture);
            }
        }
        
        public static string AddToFavoriteProviderDes {
            get {
                return ResourceManager.GetString("AddToFavoriteProviderDes", resourceCulture);
            }
        }
        
        public static string ByCity {
            get {
                return ResourceManager.GetString("ByCity", resourceCulture);
            }
        }
        
        public static string ByDistance {
            get {
                return ResourceManager.GetString("ByDistance", resourceCulture);
            }
        }
        
        public static string Call {
            get {
                return ResourceManager.GetString("Call", resourceCulture);
            }
        }
        
        public static string Cancel {
            get {
                return ResourceManager.GetString("Cancel", resourceCulture);
            }
        }
        
        public static string CARDNAME {
            get {
                return ResourceManager.GetString("CARDNAME", resourceCulture);
            }
        }
        
        public static string Category {
            get {
                return ResourceManager.GetString("Category", resourceCulture);
            }
        }
        
        public static string ChangePassword {
            get {
                return ResourceManager.GetString("ChangePassword", resourceCulture);
            }
        }
        
        public static string ChangeSecurityQuestion {
            get {
                return ResourceManager.GetString("ChangeSecurityQuestion", resourceCulture);
            }
        }
        
        public static string ContinueOnline {
            get {
                return ResourceManager.GetString("ContinueOnline", resourceCulture);
            }
        }
        
        public static string ContractLenghtValidation {
            get {
                return ResourceManager.GetString("ContractLenghtValidation", resourceCulture);
            }
        }
        
        public static string CoverageCoverage {
            get {
                return ResourceManager.GetString("CoverageCoverage", resourceCulture);
            }
        }
        
        public static string CoverageCoverageDescription {
            get {
                return ResourceManager.GetString("CoverageCoverageDescription", resourceCulture);
            }
        }
        
        public static string CoverageShare {
            get {
                return ResourceManager.GetString("CoverageShare", resourceCulture);
            }
        }
        
        public static string DentalClaimType {
            get {
                return ResourceManager.GetString("DentalClaimType", resourceCulture);
            }
        }
        
        public static string Done {
            get {
                return ResourceManager.GetString("Done", resourceCulture);
            }
        }
        
        public static string Email {
            get {
                return ResourceManager.GetString("Email", resourceCulture);
            }
        }
        
        public static string EmailDontMatch {
            get {
                return ResourceManager.GetString("EmailDontMatch", resourceCulture);
            }
        }
        
        public static string EmailRequired {
            get {
                return ResourceManager.GetString("EmailRequired", resourceCulture);
            }
        }
        
        public static string Error {
            get {
                return ResourceManager.GetString("Error", resourceCulture);
            }
        }
        
        public static string ErrorBalance {
            get {
                return ResourceManager.GetString("ErrorBalance", resourceCulture);
            }
        }
        
        public static string ErrorGettingSecurityQuestion {
            get {
                return ResourceManager.GetString("ErrorGettingSecurityQuestion", resourceCulture);
            }
        }
        
        public static string ErrorGettingTermsAndConditions {
            get {
                return ResourceManager.GetString("ErrorGettingTermsAndConditions", resourceCulture);
            }
        }
        
        public static string ErrorMakingCall {
            get {
                return ResourceManager.GetString("ErrorMakingCall", resourceCulture);
            }
        }
        
        public static string ErrorMedilineaMDService {
            get {
                return ResourceManager.GetString("ErrorMedilineaMDService", resourceCulture);
            }
        }
        
        public static string ErrorMedilineaService {
            get {
                return ResourceManager.GetString("ErrorMedilineaService", resourceCulture);
            }
        }
        
        public static string ErrorOcurred {
            get {
                return ResourceManager.GetString("ErrorOcurred", resourceCulture);
            }
        }
        
        public static string ErrorOcurredMessage {
            get {
                return ResourceManager.GetString("ErrorOcurredMessage", resourceCulture);
            }
        }
        
        public static string ErrorTelecareService {
            get {
                return ResourceManager.GetString("ErrorTelecareService", resourceCulture);
            }
        }
        
        public static string ErrorTePagaService {
            get {
                return ResourceManager.GetString("ErrorTePagaService", resourceCulture);
            }
        }
        
        public static string ErrorTePagaTransaction {
            get {
                return ResourceManager.GetString("ErrorTePagaTransaction", resourceCulture);
            }
        }
        
        public static string FaceIDFor {
            get {
                return ResourceManager.GetString("FaceIDFor", resourceCulture);
            }
        }
        
        public static string FavoriteProvider {
            get {
                return ResourceManager.GetString("FavoriteProvider", resourceCulture);
            }
        }
        
        public static string FavoriteProviderDescription {
            get {
                return ResourceManager.GetString("FavoriteProviderDescription", resourceCulture);
            }
        }
        
        public static string Female {
            get {
                return ResourceManager.GetString("Female", resourceCulture);
            }
        }
        
        public static string GroupLenghtValidation {
            get {
                return ResourceManager.GetString("GroupLenghtValidation", resourceCulture);
            }
        }
        
        public static string Hospitals {
            get {
                return ResourceManager.GetString("Hospitals", resourceCulture);
            }
        }
        
        public static string IncorrectFormat {
            get {
                return ResourceManager.GetString("IncorrectFormat", resourceCulture);
            }
        }
        
        public static string InternetConnectionError {
            get {
                return ResourceManager.GetString("InternetConnectionError", resourceCulture);
            }
        }
        
        public static string InternetConnectionErrorTitle {
            get {
                return ResourceManager.GetString("InternetConnectionErrorTitle", resourceCulture);
            }
        }
        
        public static string IntroFirstDescription {
            get {
                return ResourceManager.GetString("IntroFirstDescription", resourceCulture);
            }
        }
        
        public static string IntroFirstTitle {
            get {
                return ResourceManager.GetString("IntroFirstTitle", resourceCulture);
            }
        }
        
        public static string IntroFourthDescription {
            get {
                return ResourceManager.GetString("IntroFourthDescription", resourceCulture);
            }
        }
        
        public static string IntroFourthTitle {
            get {
                return ResourceManager.GetString("IntroFourthTitle", resourceCulture);
            }
        }
        
        public static string IntroSecondDescription {
            get {
                return ResourceManager.GetString("IntroSecondDescription", resourceCulture);
            }
        }
        
        public static string IntroSecondTitle {
            get {
                return ResourceManager.GetString("IntroSecondTitle", resourceCulture);
            }
        }
        
        public static string IntroThirdDescription {
            get {
                return ResourceManager.GetString("IntroThirdDescription", resourceCulture);
            }
        }
        
        public static string IntroThirdTitle {
            get {
                return ResourceManager.GetString("IntroThirdTitle", resourceCulture);
            }
        }
        
        public static string InvalidEmail {
            get {
                return ResourceManager.GetString("InvalidEmail", resourceCulture);
            }
        }
        
        public static string Loading {
            get {
                return ResourceManager.GetString("Loading", resourceCulture);
            }
        }
        
        public static string LocationPermissionError {
            get {
                return ResourceManager.GetString("LocationPermissionError", resourceCulture);
            }
        }
        
        public static string LoginError {
            get {
                return ResourceManager.GetString("LoginError", resourceCulture);
            }
        }
        
        public static string LoginWithFaceID {
            get {
                return ResourceManager.GetString("LoginWithFaceID", resourceCulture);
            }
        }
        
        public static string LoginWithTouchID {
            get {
                return ResourceManager.GetString("LoginWithTouchID", resourceCulture);
            }
        }
        
        public static string LoginWithTouchIDDescription {
            get {
                return ResourceManager.GetString("LoginWithTouchIDDescription", resourceCulture);
            }
        }
        
        public static string Male {
            get {
                return ResourceManager.GetString("Male", resourceCulture);
            }
        }
        
        public static string MedicalClaimType {
            get {
                return ResourceManager.GetString("MedicalClaimType", resourceCulture);
            }
        }
        
        public static string Moop {
            get {
                return ResourceManager.GetString("Moop", resourceCulture);
            }
        }
        
        public static string NetworkType {
            get {
                return ResourceManager.GetString("NetworkType", resourceCulture);
            }
        }
        
        public static string NewVersionButton {
            get {
                return ResourceManager.GetString("NewVersionButton", resourceCulture);
            }
        }
        
        public static string NewVersionDescription {
            get {
                return ResourceManager.GetString("NewVersionDescription", resourceCulture);
            }
        }
        
        public static string NewVersionTitle {
            get {
                return ResourceManager.GetString("NewVersionTitle", resourceCulture);
            }
        }
        
        public static string NoClaimsFound {
            get {
                return ResourceManager.GetString("NoClaimsFound", resourceCulture);
            }
        }
        
        public static string NoDataFound {
            get {
                return ResourceManager.GetString("NoDataFound", resourceCulture);
            }
        }
        
        public static string Ok {
            get {
                return ResourceManager.GetString("Ok", resourceCulture);
            }
        }
        
        public static string OpenSettings {
            get {
                return ResourceManager.GetString("OpenSettings", resourceCulture);
            }
        }
        
        public static string PasswordDontMatch {
            get {
                return ResourceManager.GetString("PasswordDontMatch", resourceCulture);
            }
        }
        
        public static string PasswordLengt {
            get {
                return ResourceManager.GetString("PasswordLengt", resourceCulture);
            }
        }
        
        public static string PasswordRequired {
            get {
                return ResourceManager.GetString("PasswordRequired", resourceCulture);
            }
        }
        
        public static string PharmacyCategory {
            get {
                return ResourceManager.GetString("PharmacyCategory", resourceCulture);
            }
        }
        
        public static string PharmacyClaimType {
            get {
                return ResourceManager.GetString("PharmacyClaimType", resourceCulture);
            }
        }
        
        public static string PrivacyPolicyUrl {
            get {
                return ResourceManager.GetString("PrivacyPolicyUrl", resourceCulture);
            }
        }
        
        public static string Providers {
            get {
                return ResourceManager.GetString("Providers", resourceCulture);
            }
        }
        
        public static string ProvidersCategory {
            get {
                return ResourceManager.GetString("ProvidersCategory", resourceCulture);
            }
        }
        
        public static string Record {
            get {
                return ResourceManager.GetString("Record", resourceCulture);
            }
        }
        
        public static string RegistrationDescription {
            get {
                return ResourceManager.GetString("RegistrationDescription", resourceCulture);
            }
        }
        
        public static string RegistrationTitle {
            get {
                return ResourceManager.GetString("RegistrationTitle", resourceCulture);
            }
        }
        
        public static string Remove {
            get {
                return ResourceManager.GetString("Remove", resourceCulture);
            }
        }
        
        public static string RemoveFromFavorite {
            get {
                return ResourceManager.GetString("RemoveFromFavorite", resourceCulture);
            }
        }
        
        public static string Required {
            get {
                return ResourceManager.GetString("Required", resourceCulture);
            }
        }
        
        public static string Select {
            get {
                return ResourceManager.GetString("Select", resourceCulture);
            }
        }
        
        public static string SelectMember {
            get {
                return ResourceManager.GetString("SelectMember", resourceCulture);
            }
        }
        
        public static string SignUp {
            get {
                return ResourceManager.GetString("SignUp", resourceCulture);
            }
        }
        
        public static string SpecialNetworksCategory {
            get {
                return ResourceManager.GetString("SpecialNetworksCategory", resourceCulture);
            }
        }
        
        public static string Specialty {
            get {
                return ResourceManager.GetString("Specialty", resourceCulture);
            }
        }
        
        public static string Start {
            get {
                return ResourceManager.GetString("Start", resourceCulture);
            }
        }
        
        public static string TePagaBalance {
            get {
                return ResourceManager.GetString("TePagaBalance", resourceCulture);
            }
        }
        
        public static string TePagaBalanceDescription {
            get {
                return ResourceManager.GetString("TePagaBalanceDescription", resourceCulture);
            }
        }
        
        public static string TePagaBalanceDescriptionOK {
            get {
                return ResourceManager.GetString("TePagaBalanceDescriptionOK", resourceCulture);
            }
        }
        
        public static string Town {
            get {
                return ResourceManager.GetString("Town", resourceCulture);
            }
        }
        
        public static string UnableToResetPassword {
            get {
                return ResourceManager.GetString("UnableToResetPassword", resourceCulture);
            }
        }
        
        public static string UnableToSendEmail {
            get {
                return ResourceManager.GetString("UnableToSendEmail", resourceCulture);
            }
        }
        
        public static string UnableToShare {
            get {
                return ResourceManager.GetString("UnableToShare", resourceCulture);
            }
        }
        
        public static string UsernameRequired {
            get {
                return ResourceManager.GetString("UsernameRequired", resourceCulture);
            }
        }
    }
}
