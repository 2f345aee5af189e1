using System.Collections.ObjectModel;

namespace Solribex.Mathematics.Model.Geographic
{
    /// <summary>
    /// An area bounded by the ring through its positions, in order.
    /// </summary>
    public class GeoPolygon2D : ReadOnlyCollection<Position2D>
    {
        public GeoPolygon2D(Position2D[] positions) : base((Position2D[])positions.Clone())
        {
        }
    }
}
