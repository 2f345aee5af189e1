using System;
using System.Collections.Generic;
using System.Linq;
using Solribex.Mathematics.Model.Dimensions.PlaneAngle;
using Solribex.Mathematics.Model.Geometry.DoublePrecision;

namespace Solribex.Mathematics.Model.Geographic
{
    /// <summary>
    /// The projection between latitude and longitude and metres on a plane, with the Earth taken
    /// as a sphere: y is the distance on the ground north of the equator, x the distance on the
    /// ground east of the central meridian along the position's parallel (the sinusoidal
    /// projection). Near the central meridian the plane keeps distances, areas and shapes, so a
    /// map takes its central meridian from what it shows.
    /// </summary>
    public class GeoProjection
    {
        /// <summary>
        /// The Earth's mean radius in metres.
        /// </summary>
        public const double EarthRadius = 6371008.8;

        /// <summary>
        /// The projection about the Greenwich meridian, by which a Position2D gives its metres.
        /// </summary>
        public static readonly GeoProjection Greenwich = new GeoProjection(ArcDegree.Zero);

        public GeoProjection(ArcDegree centralMeridian)
        {
            CentralMeridian = centralMeridian;
        }

        public ArcDegree CentralMeridian { get; }

        /// <summary>
        /// The meridian through the middle of the longitudes (in degrees), about which a projection
        /// keeps true what lies at them; Greenwich for none.
        /// </summary>
        public static ArcDegree MiddleMeridian(IEnumerable<double> longitudes)
        {
            var all = longitudes.ToList();
            return all.Count == 0 ? ArcDegree.Zero : new ArcDegree((all.Min() + all.Max()) / 2);
        }

        public static ArcDegree MiddleMeridian(IEnumerable<Position2D> positions) =>
            MiddleMeridian(positions.Select(position => position.Longitude.Degree.Value));

        public Point2D ToMetres(Position2D position) => ToMetres(position.Latitude.Degree, position.Longitude.Degree);

        public Point2D ToMetres(ArcDegree latitude, ArcDegree longitude) =>
            new Point2D(EarthRadius * (longitude.Radians - CentralMeridian.Radians) * Math.Cos(latitude.Radians), EarthRadius * latitude.Radians);

        /// <summary>
        /// The position that ToMetres places at the point. On a pole every longitude lands on the
        /// same point, and the central meridian is given back.
        /// </summary>
        public Position2D ToPosition(Point2D metres)
        {
            double latitude = metres.Y / EarthRadius, cos = Math.Cos(latitude);
            double longitude = CentralMeridian.Radians + (Math.Abs(cos) < 1e-12 ? 0 : metres.X / (EarthRadius * cos));
            return new Position2D(new ArcDegree(latitude * 180 / Math.PI), new ArcDegree(longitude * 180 / Math.PI));
        }
    }
}
