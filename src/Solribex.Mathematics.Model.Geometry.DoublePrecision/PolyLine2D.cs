/*
 * Copies the given points into an array once and enumerates them in that order, so later changes
 * to the source sequence do not reach the line.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Solribex.Mathematics.Model.Geometry.DoublePrecision
{
    /// <summary>
    /// A line through points, in order.
    /// </summary>
    public class PolyLine2D : IEnumerable<Point2D>
    {
        public PolyLine2D(IEnumerable<Point2D> points)
        {
            Points = points.ToArray();
        }

        public IReadOnlyList<Point2D> Points { get; }

        public IEnumerator<Point2D> GetEnumerator() => Points.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
