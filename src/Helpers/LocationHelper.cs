using System;
using Xamarin.Essentials;

namespace TelreRen.Helpers
{
    public static class LocationHelper
    {
        /// <summary>
        /// Converts degrees to radians, e.g. 180 gives pi.
        /// </summary>
        static double Deg2rad(double deg)
            => deg * Math.PI / 180.0;

        static double Rad2deg(double rad)
            => rad / Math.PI * 180.0;
    }
}
