using System.Collections.Generic;
using System.Linq;

namespace Solribex.Mathematics.Model.GeoMapping
{
    /// <summary>
    /// The shapes of a map, such as those read from a shapefile.
    /// </summary>
    public class ShapeMap
    {
        public ShapeMap(IEnumerable<Shape> shapes)
        {
            Shapes = shapes.ToArray();
        }

        public IReadOnlyList<Shape> Shapes { get; }
    }
}
