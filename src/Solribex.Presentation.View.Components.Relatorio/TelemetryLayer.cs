using System;
using System.Collections.Generic;
using System.Linq;
using NetTopologySuite.Geometries;
using NetTopologySuite.Index.KdTree;
using Solribex.Drawing.Application.Screens.DoublePrecision;
using Solribex.Mathematics.Model.Drawing;
using Solribex.Mathematics.Model.Geographic;
using Solribex.Mathematics.Model.Geometry.DoublePrecision;
using Solribex.Presentation.View.Components.Maps;

namespace Solribex.Presentation.View.Components.Relatorio
{
    /// <summary>
    /// A layer of telemetry shapes placed in metres by the projection that a function gives as
    /// they are added: dots of a diameter in metres, lines, polygons filled and outlined as a
    /// ShapeMapLayer's, or markers (outlined dots MarkerDiameter pixels across, whatever the
    /// zoom). Each shape is painted in the legend's colour for its reading of the sensor numbered
    /// SensorIndex; a shape without readings, or in a layer without a legend, in PlainColor. A
    /// hidden layer is not drawn. Its vertices are kept in a k-d tree for finding the one nearest
    /// a point.
    /// </summary>
    public class TelemetryLayer
    {
        public static readonly Color PlainColor = ShapeMapLayer.PlainColor;

        public const float MarkerDiameter = 12;

        private static readonly Color MarkerOutline = new Color(0, 0, 0);

        private readonly Func<GeoProjection> projection;
        private readonly List<(Point2D[] Vertices, Sensors Readings, double Size)> shapes = new List<(Point2D[], Sensors, double)>();

        // Each vertex by shape and place in it; built when first searched after a change.
        private KdTree<Tuple<int, int>> tree;

        public TelemetryLayer(TelemetryKind kind, Func<GeoProjection> projection, LegendWithPaint legend, int sensorIndex)
        {
            Kind = kind;
            this.projection = projection;
            SetLegend(legend, sensorIndex);
        }

        public TelemetryKind Kind { get; }

        public LegendWithPaint Legend { get; private set; }

        public int SensorIndex { get; private set; }

        public bool Visible { get; set; } = true;

        /// <summary>
        /// Every point of the shapes, in metres.
        /// </summary>
        public IEnumerable<Point2D> Vertices => shapes.SelectMany(shape => shape.Vertices);

        public void SetLegend(LegendWithPaint legend, int sensorIndex)
        {
            Legend = legend;
            SensorIndex = sensorIndex;
        }

        /// <summary>
        /// Adds the shapes, each by its positions (a dot by one), the k-th with the k-th readings
        /// if there are that many; dots are size metres across.
        /// </summary>
        public void Add(IEnumerable<IEnumerable<Position2D>> positions, IList<Sensors> readings, double size)
        {
            int k = 0;
            foreach (var shape in positions)
            {
                shapes.Add((shape.Select(projection().ToMetres).ToArray(), k < readings.Count ? readings[k] : null, size));
                k++;
            }
            tree = null;
        }

        public void Clear()
        {
            shapes.Clear();
            tree = null;
        }

        /// <summary>
        /// A layer alike with vertices of its own, to change apart from this one.
        /// </summary>
        public TelemetryLayer Copy()
        {
            var copy = new TelemetryLayer(Kind, projection, Legend, SensorIndex) { Visible = Visible };
            copy.shapes.AddRange(shapes.Select(shape => ((Point2D[])shape.Vertices.Clone(), shape.Readings, shape.Size)));
            return copy;
        }

        /// <summary>
        /// The vertex nearest the point in metres, by its shape's number and its place in the
        /// shape, with how far it is; none in an empty layer.
        /// </summary>
        public (int Shape, int Vertex, double Distance)? Nearest(Point2D point)
        {
            if (tree == null)
            {
                tree = new KdTree<Tuple<int, int>>();
                for (int k = 0; k < shapes.Count; k++)
                    for (int j = 0; j < shapes[k].Vertices.Length; j++)
                        tree.Insert(new Coordinate(shapes[k].Vertices[j].X, shapes[k].Vertices[j].Y), Tuple.Create(k, j));
            }
            var node = tree.NearestNeighbor(new Coordinate(point.X, point.Y));
            if (node == null) return null;
            return (node.Data.Item1, node.Data.Item2, node.Coordinate.Distance(new Coordinate(point.X, point.Y)));
        }

        /// <summary>
        /// Every vertex of the shape, in metres.
        /// </summary>
        public IReadOnlyList<Point2D> VerticesOf(int shape) => shapes[shape].Vertices;

        /// <summary>
        /// Moves the vertex of the shape to the point in metres, and with it any vertex of the
        /// shape at the same place (the closing point of a ring).
        /// </summary>
        public void MoveVertex(int shape, int vertex, Point2D to)
        {
            var vertices = shapes[shape].Vertices;
            var from = vertices[vertex];
            for (int j = 0; j < vertices.Length; j++)
                if (vertices[j].X == from.X && vertices[j].Y == from.Y)
                    vertices[j] = to;
            tree = null;
        }

        /// <summary>
        /// The legend's classes, each with how many shapes with readings fall in it; none without
        /// a legend.
        /// </summary>
        public IEnumerable<Legenda> Histogram() =>
            Legend?.Histogram(shapes.Where(shape => shape.Readings != null).Select(shape => shape.Readings[SensorIndex])) ?? Enumerable.Empty<Legenda>();

        /// <summary>
        /// Draws the shapes on a screen set to draw in metres, in the order they were added.
        /// </summary>
        public void Draw(DoublePrecisionScreen screen)
        {
            if (!Visible) return;
            foreach (var (vertices, readings, size) in shapes)
            {
                var color = Legend == null || readings == null ? PlainColor : Legend.ColorOf(readings[SensorIndex]);
                switch (Kind)
                {
                    case TelemetryKind.Points:
                        screen.FillCircle(vertices[0], screen.ToPixels(size) / 2, color);
                        break;
                    case TelemetryKind.Markers:
                        screen.FillCircle(vertices[0], MarkerDiameter / 2, color);
                        screen.DrawCircle(vertices[0], MarkerDiameter / 2, MarkerOutline, 2);
                        break;
                    case TelemetryKind.Lines:
                        screen.DrawPolyline(vertices, color, ShapeMapLayer.LineThickness, false);
                        break;
                    default:
                        ShapeMapLayer.DrawArea(screen, vertices, color);
                        break;
                }
            }
        }
    }
}
