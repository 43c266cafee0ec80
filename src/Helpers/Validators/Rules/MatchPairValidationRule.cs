using TelreRen.Contracts.General;

namespace TelreRen.Helpers.Validators.Rules
{
    /// <summary>
    /// Both values of the pair must be equal, e.g. a password and its confirmation.
    /// </summary>
    public class MatchPairValidationRule<T> : IValidationRule<ValidatablePair<T>>
    {
        public string ValidationMessage { get; set; }

        public bool Check(ValidatablePair<T> value)
            => Equals(value.Item1.Value, value.Item2.Value);
    }
}
