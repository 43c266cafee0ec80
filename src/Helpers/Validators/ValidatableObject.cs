using System.Collections.Generic;
using System.Linq;
using PropertyChanged;
using TelreRen.Contracts.General;

namespace TelreRen.Helpers.Validators
{
    /// <summary>
    /// A value with its validation rules. Fody weaves change notification into the setters, so
    /// Value, IsValid and Errors can be bound.
    /// </summary>
    [AddINotifyPropertyChangedInterface]
    public class ValidatableObject<T>
    {
        public T Value { get; set; }

        public List<IValidationRule<T>> Validations { get; } = new List<IValidationRule<T>>();

        /// <summary>
        /// The messages of the rules that failed in the last Validate call, in rule order.
        /// </summary>
        public List<string> Errors { get; set; } = new List<string>();

        /// <summary>
        /// True until the first failed validation, so the error labels stay hidden at start.
        /// </summary>
        public bool IsValid { get; set; } = true;

        public bool Validate()
        {
            Errors = Validations.Where(rule => !rule.Check(Value))
                                .Select(rule => rule.ValidationMessage)
                                .ToList();
            IsValid = !Errors.Any();

            return IsValid;
        }
    }
}
