using System;
using Xamarin.Essentials;

namespace TelreRen.Helpers
{
    public static class LocationHelper
    {
        /// <summary>
        /// Mean radius of the Earth in miles.
        /// </summary>
        const double EarthRadiusMiles = 3958.8;

        /// <summary>
        /// Great-circle distance in miles between two points given in degrees (haversine formula).
        /// </summary>
        public static double CalculateDistance(double latitude1, double longitude1, double latitude2, double longitude2)
        {
            double dLatitude = Deg2rad(latitude2 - latitude1);
            double dLongitude = Deg2rad(longitude2 - longitude1);

            double a = Math.Sin(dLatitude / 2) * Math.Sin(dLatitude / 2)
                     + Math.Cos(Deg2rad(latitude1)) * Math.Cos(Deg2rad(latitude2))
                     * Math.Sin(dLongitude / 2) * Math.Sin(dLongitude / 2);

            return EarthRadiusMiles * 2 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1 - a));
        }

        /// <summary>
        /// Converts degrees to radians, e.g. 180 gives pi.
        /// </summary>
        static double Deg2rad(double deg)
            => deg * Math.PI / 180.0;

        static double Rad2deg(double rad)
            => rad / Math.PI * 180.0;
    }
}
