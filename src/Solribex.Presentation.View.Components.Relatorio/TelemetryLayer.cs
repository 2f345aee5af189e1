using System.Collections.Generic;
using System.Linq;
using Solribex.Drawing.Application.Screens.DoublePrecision;
using Solribex.Mathematics.Model.Drawing;
using Solribex.Mathematics.Model.Geographic;
using Solribex.Mathematics.Model.Geometry.DoublePrecision;
using Solribex.Presentation.View.Components.Maps;

namespace Solribex.Presentation.View.Components.Relatorio
{
    /// <summary>
    /// A layer of telemetry shapes placed in metres by a projection: dots of a diameter in metres,
    /// lines, polygons filled and outlined as a ShapeMapLayer's, or markers (outlined dots
    /// MarkerDiameter pixels across, whatever the zoom). Each shape is painted in the
    /// legend's colour for its reading of the sensor numbered SensorIndex; a shape without
    /// readings, or in a layer without a legend, in PlainColor.
    /// </summary>
    public class TelemetryLayer
    {
        public static readonly Color PlainColor = new Color(0, 200, 255);

        public const float MarkerDiameter = 12;

        private static readonly Color MarkerOutline = new Color(0, 0, 0);

        private readonly GeoProjection projection;
        private readonly List<(Point2D[] Vertices, Sensors Readings, double Size)> shapes = new List<(Point2D[], Sensors, double)>();

        public TelemetryLayer(TelemetryKind kind, GeoProjection projection, LegendWithPaint legend, int sensorIndex)
        {
            Kind = kind;
            this.projection = projection;
            SetLegend(legend, sensorIndex);
        }

        public TelemetryKind Kind { get; }

        public LegendWithPaint Legend { get; private set; }

        public int SensorIndex { get; private set; }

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
                shapes.Add((shape.Select(projection.ToMetres).ToArray(), k < readings.Count ? readings[k] : null, size));
                k++;
            }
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
