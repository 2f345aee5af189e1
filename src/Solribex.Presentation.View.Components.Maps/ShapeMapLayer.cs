using System;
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
    /// polyline and each point in the colour. Its rings and polylines may be thinned to a number of
    /// points.
    /// </summary>
    public class ShapeMapLayer
    {
        /// <summary>
        /// Line thickness and point radius in pixels, and the alpha of the polygons' fill.
        /// </summary>
        public const float LineThickness = 2, PointRadius = 3;
        public const int FillAlpha = 80;

        /// <summary>
        /// The colour of shapes that have none of their own.
        /// </summary>
        public static readonly Color PlainColor = new Color(0, 200, 255);

        private readonly Color color;
        private readonly List<Point2D> points;
        private readonly List<Point2D[]> lines, rings;

        public ShapeMapLayer(ShapeMap shapeMap, GeoProjection projection, Color color)
            : this(shapeMap, p => projection.ToMetres(new ArcDegree(p.Y), new ArcDegree(p.X)), color, 0)
        {
        }

        /// <param name="place">Where a point of the shape map (longitude X, latitude Y) lies, in metres.</param>
        /// <param name="maxPoints">The most points each ring and polyline is drawn through: a longer
        /// one keeps that many, spread evenly along it from its first point to its last; 0 or 1
        /// keeps them all.</param>
        public ShapeMapLayer(ShapeMap shapeMap, Func<Point2D, Point2D> place, Color color, int maxPoints)
        {
            this.color = color;
            Point2D[] Thin(IEnumerable<Point2D> all)
            {
                var line = all.ToArray();
                return maxPoints < 2 || line.Length <= maxPoints ? line : Enumerable.Range(0, maxPoints).Select(k => line[k * (line.Length - 1) / (maxPoints - 1)]).ToArray();
            }
            points = shapeMap.Shapes.OfType<PointShape>().Select(shape => place(shape.Point)).ToList();
            lines = shapeMap.Shapes.OfType<PolyLineShape>().SelectMany(shape => shape.PolyLines).Select(line => Thin(line.Select(place))).ToList();
            rings = shapeMap.Shapes.OfType<PolygonShape>().SelectMany(shape => shape.Polygons).Select(ring => Thin(ring.Select(place))).ToList();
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
        /// Fills the ring in a see-through shade of the colour and, unless edge is false, outlines it
        /// in the colour, on a screen set to draw in metres.
        /// </summary>
        public static void DrawArea(DoublePrecisionScreen screen, IReadOnlyCollection<Point2D> ring, Color color, bool edge = true)
        {
            screen.FillPolygon(ring, new Color(FillAlpha, color.Red, color.Green, color.Blue));
            if (edge)
                screen.DrawPolyline(ring, color, LineThickness, true);
        }

        /// <summary>
        /// Draws the shapes on a screen set to draw in metres: polygons (outlined unless edges is
        /// false), then polylines, then points.
        /// </summary>
        public void Draw(DoublePrecisionScreen screen, bool edges = true)
        {
            foreach (var ring in rings)
                DrawArea(screen, ring, color, edges);
            foreach (var line in lines)
                screen.DrawPolyline(line, color, LineThickness, false);
            foreach (var point in points)
                screen.FillCircle(point, PointRadius, color);
        }
    }
}
