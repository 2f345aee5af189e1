using System.Collections.Generic;
using System.Linq;
using Solribex.Drawing.Application.Screens.DoublePrecision;
using Solribex.Mathematics.Model.Dimensions.PlaneAngle;
using Solribex.Mathematics.Model.Drawing;
using Solribex.Mathematics.Model.GeoMapping;
using Solribex.Mathematics.Model.Geographic;
using Solribex.Mathematics.Model.Geometry.DoublePrecision;

namespace Solribex.Presentation.View.Components.Maps
{
    /// <summary>
    /// A shape map drawn on a map in metres, its longitudes and latitudes placed by a projection:
    /// each polygon ring filled in a see-through shade of the colour and outlined in it, each
    /// polyline and each point in the colour.
    /// </summary>
    public class ShapeMapLayer
    {
        /// <summary>
        /// Line thickness and point radius in pixels, and the alpha of the polygons' fill.
        /// </summary>
        public const float LineThickness = 2, PointRadius = 3;
        public const int FillAlpha = 80;

        private readonly Color color;
        private readonly List<Point2D> points;
        private readonly List<Point2D[]> lines, rings;

        public ShapeMapLayer(ShapeMap shapeMap, GeoProjection projection, Color color)
        {
            this.color = color;
            Point2D Place(Point2D p) => projection.ToMetres(new ArcDegree(p.Y), new ArcDegree(p.X));
            points = shapeMap.Shapes.OfType<PointShape>().Select(shape => Place(shape.Point)).ToList();
            lines = shapeMap.Shapes.OfType<PolyLineShape>().SelectMany(shape => shape.PolyLines).Select(line => line.Select(Place).ToArray()).ToList();
            rings = shapeMap.Shapes.OfType<PolygonShape>().SelectMany(shape => shape.Polygons).Select(ring => ring.Select(Place).ToArray()).ToList();
        }

        /// <summary>
        /// Every point that the layer draws, in metres.
        /// </summary>
        public IEnumerable<Point2D> Vertices => points.Concat(lines.SelectMany(line => line)).Concat(rings.SelectMany(ring => ring));

        /// <summary>
        /// The meridian through the middle of the shape map's longitudes, about which a
        /// projection keeps its shapes true; Greenwich for an empty map.
        /// </summary>
        public static ArcDegree CentralMeridian(ShapeMap shapeMap) =>
            GeoProjection.MiddleMeridian(shapeMap.Shapes.SelectMany(shape => shape.Vertices).Select(p => p.X));

        /// <summary>
        /// Fills the ring in a see-through shade of the colour and outlines it in the colour, on a
        /// screen set to draw in metres.
        /// </summary>
        public static void DrawArea(DoublePrecisionScreen screen, IReadOnlyCollection<Point2D> ring, Color color)
        {
            screen.FillPolygon(ring, new Color(FillAlpha, color.Red, color.Green, color.Blue));
            screen.DrawPolyline(ring, color, LineThickness, true);
        }

        /// <summary>
        /// Draws the shapes on a screen set to draw in metres: polygons, then polylines, then points.
        /// </summary>
        public void Draw(DoublePrecisionScreen screen)
        {
            foreach (var ring in rings)
                DrawArea(screen, ring, color);
            foreach (var line in lines)
                screen.DrawPolyline(line, color, LineThickness, false);
            foreach (var point in points)
                screen.FillCircle(point, PointRadius, color);
        }
    }
}
