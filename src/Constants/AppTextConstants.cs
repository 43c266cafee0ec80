/*
 * Names of resource keys. Each value is spelled exactly like its constant's identifier, so the key
 * used in code and the string looked up are the same text. The constants whose names end in Url or
 * Email hold key names, not addresses; the actual text lives in whatever resource the key resolves
 * to. A value must match its resource entry letter for letter, because a lookup with a different
 * spelling finds a different key or none.
 */
namespace TelreRen.Constants
{
    public static class AppTextConstants
    {
        #region Resources Key names

        public const string AppName = "AppName";
        public const string AppDescription = "AppDescription";
        public const string MainHomeOptionTitle = "MainHomeOptionTitle";
        public const string MainHomeOptionDescription = "MainHomeOptionDescription";
        public const string MainHomeOptionPhone = "MainHomeOptionPhone";

        public const string SecondaryHomeOptionDescription = "SecondaryHomeOptionDescription";
        public const string SecondaryHomeOptionTitle = "SecondaryHomeOptionTitle";
        public const string ProvidersTitle = "ProvidersTitle";

        public const string RegistrationTitle = "RegistrationTitle";
        public const string ContactSupportEmailTitle = "ContactSupportEmailTitle";
        public const string ContactSupportEmailBody = "ContactSupportEmailBody";
        public const string ContactSupportEmail = "ContactSupportEmail";

        /// <summary>
        /// The feedback keys mirror the three support keys above: a title, a body and an address
        /// key.
        /// </summary>
        public const string SendFeedbackEmailTitle = "SendFeedbackEmailTitle";
        public const string SendFeedbackEmailBody = "SendFeedbackEmailBody";
        public const string SendFeedbackEmail = "SendFeedbackEmail";

        public const string WelcomeTitle = "WelcomeTitle";

        public const string TermsAndConditionUrl = "TermsAndConditionUrl";
        public const string PrivacyPolicyUrl = "PrivacyPolicyUrl";
        public const string FacebookUrl = "FacebookUrl";
        public const string TwitterUrl = "TwitterUrl";
        public const string LinkedinUrl = "LinkedinUrl";
        public const string YoutobeUrl = "YoutobeUrl";

        public const string Telecare = "Telecare";
        public const string TelecareDescription = "TelecareDescription";
        /// <summary>
        /// This pair gives a subject or text key and a separate recipient key for the same message.
        /// </summary>
        public const string EmailIssueTePaga = "EmailIssueTePaga";
        public const string EmailIssueTePagaTo = "EmailIssueTePagaTo";

        public const string QuestionTePaga = "QuestionTePaga";

        #endregion

    }
}
