using System.Collections;
using System.Collections.Generic;

namespace Solribex.Mathematics.Model.Geometry.DoublePrecision
{
    /// <summary>
    /// An area bounded by a ring: its outline, PolyLine2D, runs back to its first point.
    /// </summary>
    public class Polygon2D : IEnumerable<Point2D>
    {
        public Polygon2D(IEnumerable<Point2D> points)
        {
            PolyLine2D = new PolyLine2D(points);
        }

        public PolyLine2D PolyLine2D { get; }

        public IEnumerator<Point2D> GetEnumerator() => PolyLine2D.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
