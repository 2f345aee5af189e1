using System;
using System.Linq;
using Solribex.Mathematics.Model.Dimensions.PlaneAngle;
using Solribex.Mathematics.Model.GeoMapping;
using Solribex.Mathematics.Model.Geographic;
using Solribex.Mathematics.Model.Geometry.DoublePrecision;

namespace Solribex.Presentation.View.Components.GeoPlan.Data
{
    /// <summary>
    /// One object placed on a plan: the outline of a shape as a shapefile gives it (longitude X,
    /// latitude Y), its middle moved to Position and the outline turned about it by Heading. It
    /// raises PropertyChanged when either takes a new value.
    /// </summary>
    public class ObjectShape : Notifier
    {
        public ObjectShape(Shape shape)
        {
            Shape = shape;
            var vertices = shape.Vertices.ToList();
            Origin = new Position2D((vertices.Min(p => p.Y) + vertices.Max(p => p.Y)) / 2, (vertices.Min(p => p.X) + vertices.Max(p => p.X)) / 2);
            Position = Origin;
        }

        public Shape Shape { get; }

        /// <summary>
        /// The middle of the outline's extent, as given.
        /// </summary>
        public Position2D Origin { get; }

        /// <summary>
        /// Where the outline's middle is placed; at first Origin.
        /// </summary>
        public Position2D Position { get => Get<Position2D>(); set => Set(value); }

        /// <summary>
        /// How far the outline is turned clockwise about its middle, in degrees; at first 0.
        /// </summary>
        public ArcDegree Heading { get => Get<ArcDegree>(); set => Set(value); }

        /// <summary>
        /// Where each point of the outline lies once placed as the shape is now, in the metres of
        /// the projection; Origin and Position are projected once for all the points.
        /// </summary>
        public Func<Point2D, Point2D> Placing(GeoProjection projection)
        {
            Point2D origin = projection.ToMetres(Origin), position = projection.ToMetres(Position);
            var heading = Heading;
            return point =>
            {
                var at = projection.ToMetres(new ArcDegree(point.Y), new ArcDegree(point.X));
                return position.Ahead(heading, at.X - origin.X, at.Y - origin.Y);
            };
        }
    }
}
