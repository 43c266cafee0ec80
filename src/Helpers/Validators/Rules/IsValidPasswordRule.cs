using System.Linq;
using TelreRen.Contracts.General;

namespace TelreRen.Helpers.Validators.Rules
{
    /// <summary>
    /// A password has at least 8 characters, with at least one letter and one digit.
    /// </summary>
    public class IsValidPasswordRule<T> : IValidationRule<T>
    {
        private const int MinimunLenght = 8;

        public string ValidationMessage { get; set; }

        public bool Check(T value)
        {
            string password = value == null ? string.Empty : string.Format("{0}", value);

            return password.Length >= MinimunLenght
                && password.Any(char.IsLetter)
                && password.Any(char.IsDigit);
        }
    }
}
