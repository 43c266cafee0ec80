using TelreRen.Contracts.General;

namespace TelreRen.Helpers.Validators.Rules
{
    /// <summary>
    /// Only true passes, e.g. an accepted terms-and-conditions box.
    /// </summary>
    public class IsTrueRule<T> : IValidationRule<T>
    {
        public string ValidationMessage { get; set; }

        public bool Check(T value)
            => value is bool isTrue && isTrue;
    }
}
