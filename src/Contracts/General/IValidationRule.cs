/*
 * Validation rule whose type parameter is contravariant, so a rule for a base type can be used
 * where a rule for a derived type is expected.
 */
namespace TelreRen.Contracts.General
{
    public interface IValidationRule<in T>
	{
		string ValidationMessage { get; set; }

		bool Check(T value);
	}
}
