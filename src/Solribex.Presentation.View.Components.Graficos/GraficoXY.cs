using System;
using System.Linq;
using Solribex.Drawing.Application.Screens.SinglePrecision;
using Solribex.Drawing.Presentation;
using Solribex.Mathematics.Model.Drawing;
using Solribex.Mathematics.Model.Geometry.SinglePrecision;

namespace Solribex.Presentation.View.Components.Graficos
{
    /// <summary>
    /// An XY chart: a plot area with its axes on the left and bottom, a grid of ten divisions each
    /// way, the x label below and the y label beside it. A values buffer is drawn as a line over the
    /// sample index, a points buffer as dots. The x axis shows the range from 0 to the width set; the
    /// y axis shows one unit per pixel times the zoom, centred on 0 or, when centring, on the mean of
    /// every value and point drawn.
    /// </summary>
    public class GraficoXY : SinglePrecisionComponent
    {
        /// <summary>
        /// What the y axis is centred on.
        /// </summary>
        public enum CentralizeInMediaMode
        {
            /// <summary>
            /// The y axis is centred on 0.
            /// </summary>
            NoCentralization,

            /// <summary>
            /// The y axis is centred on the mean of the values and points drawn.
            /// </summary>
            CentralizeInMedia
        }

        private static readonly Color AxisColor = new Color(0, 0, 0);
        private static readonly Color GridColor = new Color(200, 200, 200);
        private static readonly Color LineColor = new Color(0, 0, 255);
        private static readonly Color PointColor = new Color(255, 0, 0);

        private readonly bool showGrid;
        private CircularBuffer<float> values;
        private CircularBuffer<Point2D> points;
        private string xAxisLabel, yAxisLabel;
        private float width, zoom = 1;
        private CentralizeInMediaMode centralizeMode = CentralizeInMediaMode.NoCentralization;

        /// <param name="width">The x range shown, from 0.</param>
        /// <param name="showGrid">Draws the grid over the plot area.</param>
        public GraficoXY(SinglePrecisionScreenFactory screenFactory, string xAxisLabel, string yAxisLabel, float width, bool showGrid)
            : base(screenFactory)
        {
            this.xAxisLabel = xAxisLabel;
            this.yAxisLabel = yAxisLabel;
            this.width = width;
            this.showGrid = showGrid;
        }

        /// <summary>
        /// Draws the buffer (null for none) as a line, sample k at x = k.
        /// </summary>
        public void SetAndDrawValuesList(CircularBuffer<float> values)
        {
            this.values = values;
            InvalidateDraw();
        }

        /// <summary>
        /// Draws the buffer (null for none) as dots at the points' x and y.
        /// </summary>
        public void SetAndDrawPointsList(CircularBuffer<Point2D> points)
        {
            this.points = points;
            InvalidateDraw();
        }

        /// <summary>
        /// Shows the x range from 0 to width.
        /// </summary>
        public void SetWidth(float width)
        {
            this.width = width;
            InvalidateDraw();
        }

        /// <summary>
        /// Scales the y axis: zoom pixels per unit.
        /// </summary>
        public void SetZoom(float zoom)
        {
            this.zoom = zoom;
            InvalidateDraw();
        }

        public void SetXAxisLabel(string label)
        {
            xAxisLabel = label;
            InvalidateDraw();
        }

        public void SetYAxisLabel(string label)
        {
            yAxisLabel = label;
            InvalidateDraw();
        }

        public void SetCentralizePointsMode(CentralizeInMediaMode mode)
        {
            centralizeMode = mode;
            InvalidateDraw();
        }

        protected override void Draw(SinglePrecisionScreen screen)
        {
            float textSize = Math.Max(10, Math.Min(screen.Width, screen.Height) * 0.06f);
            float left = textSize * 1.5f, top = textSize * 0.5f, right = screen.Width - textSize * 0.5f, bottom = screen.Height - textSize * 1.5f;
            float plotWidth = right - left, plotHeight = bottom - top, middle = (top + bottom) / 2;
            var ys = (values ?? Enumerable.Empty<float>()).Concat((points ?? Enumerable.Empty<Point2D>()).Select(p => p.Y)).ToArray();
            float centre = centralizeMode != CentralizeInMediaMode.NoCentralization && ys.Length > 0 ? ys.Average() : 0;
            Point2D At(float x, float y) => new Point2D(left + x / width * plotWidth, middle - (y - centre) * zoom);

            if (showGrid)
                for (int k = 1; k < 10; k++)
                {
                    screen.DrawLine(new Point2D(left + plotWidth * k / 10, top), new Point2D(left + plotWidth * k / 10, bottom), GridColor, 1);
                    screen.DrawLine(new Point2D(left, top + plotHeight * k / 10), new Point2D(right, top + plotHeight * k / 10), GridColor, 1);
                }

            screen.Save();
            screen.ClipPolygon(new[] { new Point2D(left, top), new Point2D(right, top), new Point2D(right, bottom), new Point2D(left, bottom) });
            if (values != null)
                screen.DrawPolyline(values.Select((v, k) => At(k, v)), LineColor, 2, false);
            if (points != null)
                foreach (var p in points)
                    screen.FillCircle(At(p.X, p.Y), 3, PointColor);
            screen.Restore();

            screen.DrawLine(new Point2D(left, top), new Point2D(left, bottom), AxisColor, 2);
            screen.DrawLine(new Point2D(left, bottom), new Point2D(right, bottom), AxisColor, 2);
            if (!string.IsNullOrEmpty(xAxisLabel))
                screen.DrawText(xAxisLabel, new Point2D((left + right) / 2, screen.Height - textSize * 0.4f), textSize, AxisColor);
            if (!string.IsNullOrEmpty(yAxisLabel))
            {
                screen.Save();
                screen.Translate(textSize * 1.1f, middle);
                screen.Rotate(-90);
                screen.DrawText(yAxisLabel, new Point2D(0, 0), textSize, AxisColor);
                screen.Restore();
            }
        }
    }
}
