/*
 * Holds the three password fields of a change request; the constructor stores actualPassword in
 * OldPassword and copies the other two unchanged.
 */
namespace TelreRen.Models
{
    public class ChangePassword
    {
        public ChangePassword(string actualPassword, string newPassword, string confirmPassword)
        {
            OldPassword = actualPassword;
            NewPassword = newPassword;
            ConfirmPassword = confirmPassword;
        }

        public string OldPassword { get; set; }
        public string NewPassword { get; set; }
        public string ConfirmPassword { get; set; }
    }
}
