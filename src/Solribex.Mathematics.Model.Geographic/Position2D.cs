using System;
using Solribex.Mathematics.Model.Dimensions.Length;
using Solribex.Mathematics.Model.Dimensions.PlaneAngle;

namespace Solribex.Mathematics.Model.Geographic
{
    /// <summary>
    /// A position on the Earth by latitude and longitude. Latitude.Metre is its distance on the
    /// ground north of the equator and Longitude.Metre its distance east of the Greenwich meridian
    /// along its parallel, as GeoProjection.Greenwich places it.
    /// </summary>
    public readonly struct Position2D : IEquatable<Position2D>
    {
        public static readonly Position2D Zero = new Position2D(ArcDegree.Zero, ArcDegree.Zero);

        public Position2D(ArcDegree latitude, ArcDegree longitude)
        {
            var metres = GeoProjection.Greenwich.ToMetres(latitude, longitude);
            Latitude = new GeoCoordinate(latitude, new Metre(metres.Y));
            Longitude = new GeoCoordinate(longitude, new Metre(metres.X));
        }

        public Position2D(double latitude, double longitude) : this(new ArcDegree(latitude), new ArcDegree(longitude))
        {
        }

        public GeoCoordinate Latitude { get; }
        public GeoCoordinate Longitude { get; }

        public bool Equals(Position2D other) => Latitude.Degree == other.Latitude.Degree && Longitude.Degree == other.Longitude.Degree;

        public override bool Equals(object obj) => obj is Position2D other && Equals(other);

        public override int GetHashCode() => (Latitude.Degree.GetHashCode() * 397) ^ Longitude.Degree.GetHashCode();

        public static bool operator ==(Position2D left, Position2D right) => left.Equals(right);

        public static bool operator !=(Position2D left, Position2D right) => !left.Equals(right);

        public override string ToString() => $"({Latitude.Degree}, {Longitude.Degree})";
    }
}
