namespace TelreRen.Models
{
    /// <summary>
    /// Form body of the password reset request.
    /// </summary>
    public class ForgotPassword
    {
        public string Email { get; set; }
    }
}
