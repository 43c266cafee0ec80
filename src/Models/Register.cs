namespace TelreRen.Models
{
    /// <summary>
    /// Sign-up body. QuestionOne to QuestionThree hold the answers; QuestionSelectIndex1 to 3 hold
    /// the chosen SecurityQuestion ids.
    /// </summary>
    public class Register : IsMemberData
    {
        public string Email { get; set; }
        public string EmailConfirm { get; set; }
        public string Password { get; set; }
        public string ConfirmPassword { get; set; }
        public string QuestionOne { get; set; }
        public string QuestionTwo { get; set; }
        public string QuestionThree { get; set; }
        public string QuestionSelectIndex1 { get; set; }
        public string QuestionSelectIndex2 { get; set; }
        public string QuestionSelectIndex3 { get; set; }
        public bool TermsAndConditions { get; set; }
    }
}
