using System.Collections.Generic;
using System.Linq;
using Solribex.Mathematics.Model.Geometry.DoublePrecision;

namespace Solribex.Mathematics.Model.GeoMapping
{
    /// <summary>
    /// A shape made of lines: each part of the record is one polyline.
    /// </summary>
    public class PolyLineShape : Shape
    {
        public PolyLineShape(IEnumerable<PolyLine2D> polyLines)
        {
            PolyLines = polyLines.ToArray();
        }

        public IReadOnlyList<PolyLine2D> PolyLines { get; }

        public override IEnumerable<Point2D> Vertices => PolyLines.SelectMany(line => line);
    }
}
