using System.Collections.ObjectModel;

namespace Solribex.Mathematics.Model.Geographic
{
    /// <summary>
    /// An open line through positions, in order.
    /// </summary>
    public class GeoPolyLine2D : ReadOnlyCollection<Position2D>
    {
        public GeoPolyLine2D(Position2D[] positions) : base((Position2D[])positions.Clone())
        {
        }
    }
}
