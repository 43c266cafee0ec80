using TelreRen.Contracts.General;

namespace TelreRen.Helpers.Validators.Rules
{
    /// <summary>
    /// The value's text length must lie between MinimunLenght and MaximunLenght, both included.
    /// A null value has length 0.
    /// </summary>
    public class IsLenghtValidRule<T> : IValidationRule<T>
    {
        public string ValidationMessage { get; set; }

        public int MaximunLenght { get; set; }

        public int MinimunLenght { get; set; }

        public bool Check(T value)
        {
            int lenght = value == null ? 0 : string.Format("{0}", value).Length;

            return lenght >= MinimunLenght && lenght <= MaximunLenght;
        }
    }
}
