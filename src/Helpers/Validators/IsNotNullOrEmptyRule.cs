/*
 * Validation rule that fails for null and for values whose string form is empty or only
 * whitespace.
 */
using TelreRen.Contracts.General;

namespace TelreRen.Helpers.Validators
{
    public class IsNotNullOrEmptyRule<T> : IValidationRule<T>
    {
        public string ValidationMessage { get; set; }

        public bool Check(T value)
        {
            if (value == null)
                return false;

            return !string.IsNullOrWhiteSpace(string.Format("{0}", value));
        }
    }
}
