using System.Collections.Generic;
using System.Linq;
using PropertyChanged;
using TelreRen.Contracts.General;

namespace TelreRen.Helpers.Validators
{
    /// <summary>
    /// Two values entered twice (e-mail and confirmation, password and confirmation): each item has
    /// its own rules, and the pair rules compare them.
    /// </summary>
    [AddINotifyPropertyChangedInterface]
    public class ValidatablePair<T>
    {
        public ValidatableObject<T> Item1 { get; set; } = new ValidatableObject<T>();

        public ValidatableObject<T> Item2 { get; set; } = new ValidatableObject<T>();

        public List<IValidationRule<ValidatablePair<T>>> Validations { get; } = new List<IValidationRule<ValidatablePair<T>>>();

        /// <summary>
        /// The messages of the pair rules that failed in the last Validate call.
        /// </summary>
        public List<string> Errors { get; set; } = new List<string>();

        public bool IsValid { get; set; } = true;

        /// <summary>
        /// Validates both items, then the pair rules. Pages show only the items' errors, so a
        /// failed pair rule is also added after Item2's own errors and marks Item2 invalid.
        /// </summary>
        public bool Validate()
        {
            bool item1IsValid = Item1.Validate();
            bool item2IsValid = Item2.Validate();

            Errors = Validations.Where(rule => !rule.Check(this))
                                .Select(rule => rule.ValidationMessage)
                                .ToList();
            IsValid = !Errors.Any();

            if (!IsValid)
            {
                Item2.Errors = Item2.Errors.Concat(Errors).ToList();
                Item2.IsValid = false;
            }

            return item1IsValid && item2IsValid && IsValid;
        }
    }
}
