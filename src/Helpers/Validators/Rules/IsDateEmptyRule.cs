using System;
using TelreRen.Contracts.General;
using TelreRen.Helpers.Extensions;

namespace TelreRen.Helpers.Validators.Rules
{
    /// <summary>
    /// A date counts as empty while it is unset or still the picker's default date
    /// (DateTime.Now.GetDefaultDate()), i.e. the user has not picked one.
    /// </summary>
    public class IsDateEmptyRule<T> : IValidationRule<T>
    {
        public string ValidationMessage { get; set; }

        public bool Check(T value)
            => value is DateTime date
               && date != default(DateTime)
               && date.Date != DateTime.Now.GetDefaultDate();
    }
}
