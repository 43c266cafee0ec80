// Stand-in for Xamarin.Forms.Maps: a map position and a plain map view (no map rendering here).
using System;

namespace Xamarin.Forms.Maps
{
    public readonly struct Position : IEquatable<Position>
    {
        public Position(double latitude, double longitude)
        {
            Latitude = Math.Clamp(latitude, -90d, 90d);
            Longitude = Math.Clamp(longitude, -180d, 180d);
        }

        public double Latitude { get; }
        public double Longitude { get; }

        public bool Equals(Position other) => Latitude.Equals(other.Latitude) && Longitude.Equals(other.Longitude);
        public override bool Equals(object obj) => obj is Position p && Equals(p);
        public override int GetHashCode() => HashCode.Combine(Latitude, Longitude);
        public static bool operator ==(Position a, Position b) => a.Equals(b);
        public static bool operator !=(Position a, Position b) => !a.Equals(b);
        public override string ToString() => FormattableString.Invariant($"{Latitude}, {Longitude}");
    }

    /// <summary>
    /// Empty here, unlike Xamarin.Forms.Maps, whose Map has Pins, MapType and MoveToRegion.
    /// </summary>
    public class Map : View
    {
    }
}
