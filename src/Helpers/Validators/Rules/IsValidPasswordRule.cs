using System.Linq;
using TelreRen.Contracts.General;

namespace TelreRen.Helpers.Validators.Rules
{
    /// <summary>
    /// A password has 8 to 21 characters (the entries' MaxLength), with at least one letter and
    /// one digit, as PasswordInfoMessage tells the user.
    /// </summary>
    public class IsValidPasswordRule<T> : IValidationRule<T>
    {
        private const int MinimunLenght = 8;
        private const int MaximunLenght = 21;

        public string ValidationMessage { get; set; }

        public bool Check(T value)
        {
            string password = value == null ? string.Empty : string.Format("{0}", value);

            return password.Length >= MinimunLenght
                && password.Length <= MaximunLenght
                && password.Any(char.IsLetter)
                && password.Any(char.IsDigit);
        }
    }
}
