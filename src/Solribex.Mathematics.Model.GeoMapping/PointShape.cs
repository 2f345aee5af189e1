using System.Collections.Generic;
using Solribex.Mathematics.Model.Geometry.DoublePrecision;

namespace Solribex.Mathematics.Model.GeoMapping
{
    /// <summary>
    /// A shape that is a single point.
    /// </summary>
    public class PointShape : Shape
    {
        public PointShape(Point2D point)
        {
            Point = point;
        }

        public Point2D Point { get; }

        public override IEnumerable<Point2D> Vertices => new[] { Point };
    }
}
