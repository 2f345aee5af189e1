using System.Collections.Generic;
using Solribex.Mathematics.Model.Geometry.DoublePrecision;

namespace Solribex.Mathematics.Model.GeoMapping
{
    /// <summary>
    /// One record of a shape map, in longitude (X) and latitude (Y) degrees.
    /// </summary>
    public abstract class Shape
    {
        /// <summary>
        /// Every point of the shape.
        /// </summary>
        public abstract IEnumerable<Point2D> Vertices { get; }
    }
}
