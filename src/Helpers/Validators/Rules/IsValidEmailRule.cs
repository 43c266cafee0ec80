using System.Text.RegularExpressions;
using TelreRen.Contracts.General;

namespace TelreRen.Helpers.Validators.Rules
{
    /// <summary>
    /// The value must look like an e-mail address: name@domain.tld, without spaces.
    /// </summary>
    public class IsValidEmailRule<T> : IValidationRule<T>
    {
        private static readonly Regex EmailRegex = new Regex(@"^[^@\s]+@[^@\s]+\.[^@\s]+$");

        public string ValidationMessage { get; set; }

        public bool Check(T value)
            => value != null && EmailRegex.IsMatch(string.Format("{0}", value));
    }
}
