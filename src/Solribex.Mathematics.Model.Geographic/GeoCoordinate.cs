using Solribex.Mathematics.Model.Dimensions.Length;
using Solribex.Mathematics.Model.Dimensions.PlaneAngle;

namespace Solribex.Mathematics.Model.Geographic
{
    /// <summary>
    /// One coordinate of a position on the Earth: its angle, and the distance on the ground that
    /// the angle stands for (see GeoProjection).
    /// </summary>
    public readonly struct GeoCoordinate
    {
        public GeoCoordinate(ArcDegree degree, Metre metre)
        {
            Degree = degree;
            Metre = metre;
        }

        public ArcDegree Degree { get; }
        public Metre Metre { get; }

        public override string ToString() => $"{Degree} ({Metre})";
    }
}
