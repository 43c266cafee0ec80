using Refit;

namespace TelreRen.Models
{
    /// <summary>
    /// OAuth password-grant form posted to /Token; AliasAs gives the form field names.
    /// </summary>
    public class Login
    {
        [AliasAs("grant_type")]
        public string GrantType { get; set; } = "password";

        [AliasAs("username")]
        public string UserName { get; set; }

        [AliasAs("password")]
        public string Password { get; set; }
    }
}
