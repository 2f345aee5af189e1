using System.Collections.Generic;
using System.Linq;
using Solribex.Mathematics.Model.Geometry.DoublePrecision;

namespace Solribex.Mathematics.Model.GeoMapping
{
    /// <summary>
    /// A shape made of areas: each ring of the record, outer or inner, is one polygon.
    /// </summary>
    public class PolygonShape : Shape
    {
        public PolygonShape(IEnumerable<Polygon2D> polygons)
        {
            Polygons = polygons.ToArray();
        }

        public IReadOnlyList<Polygon2D> Polygons { get; }

        public override IEnumerable<Point2D> Vertices => Polygons.SelectMany(polygon => polygon);
    }
}
