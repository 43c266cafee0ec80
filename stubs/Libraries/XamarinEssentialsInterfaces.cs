// Stand-in for Xamarin.Essentials.Interfaces: the injectable geolocation interface and the class that implements it over the static Geolocation.
using Xamarin.Essentials;
using Xamarin.Essentials.Interfaces;

namespace Xamarin.Essentials.Interfaces
{
    public interface IGeolocation
    {
        Task<Location> GetLastKnownLocationAsync();
        Task<Location> GetLocationAsync(GeolocationRequest request);
    }
}

namespace Xamarin.Essentials.Implementation
{
    public class GeolocationImplementation : IGeolocation
    {
        public Task<Location> GetLastKnownLocationAsync() => Geolocation.GetLastKnownLocationAsync();
        public Task<Location> GetLocationAsync(GeolocationRequest request) => Geolocation.GetLocationAsync(request);
    }
}
