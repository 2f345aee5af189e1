using Solribex.Mathematics.Model.GeoMapping;
using Solribex.Presentation.View.Components.GeoPlan.Data;

namespace Solribex.Presentation.View.Components.GeoWorker.WorkerSettings
{
    /// <summary>
    /// A shape of the work on the work management plan, placed as an ObjectShape.
    /// </summary>
    public class ShapeGraph : ObjectShape
    {
        public ShapeGraph(Shape shape) : base(shape)
        {
        }
    }
}
