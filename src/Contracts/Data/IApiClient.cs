/*
 * Exposes one API client instance of type T through the Client property.
 */
namespace TelreRen.Contracts.Data
{
    public interface IApiClient<T>
    {
        T Client { get; }
    }
}
