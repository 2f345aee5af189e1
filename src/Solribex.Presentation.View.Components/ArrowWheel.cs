using System;
using System.Linq;
using Solribex.Drawing.Application.Screens.SinglePrecision;
using Solribex.Drawing.Presentation;
using Solribex.Mathematics.Model.Dimensions.PlaneAngle;
using Solribex.Mathematics.Model.Drawing;
using Solribex.Mathematics.Model.Geometry.SinglePrecision;

namespace Solribex.Presentation.View.Components
{
    /// <summary>
    /// A round gauge with an arrow on its rim that points at Heading (0 up, clockwise, in degrees)
    /// and Distance written in its middle.
    /// </summary>
    public class ArrowWheel : SinglePrecisionComponent
    {
        public ArrowWheel(SinglePrecisionScreenFactory screenFactory) : base(screenFactory)
        {
        }

        public float Distance { get; set; }
        public ArcDegree Heading { get; set; } = ArcDegree.Zero;
        public Color ArrowColor { get; set; } = new Color(220, 40, 40);
        public Color ArrowContourColor { get; set; } = new Color(60, 0, 0);

        /// <summary>
        /// Thickness of the arrow's outline in pixels; none when 0.
        /// </summary>
        public float ArrowContourSize { get; set; } = 2;

        public Color GaugeColor { get; set; } = new Color(235, 235, 235);
        public Color GaugeContourColor { get; set; } = new Color(70, 70, 70);

        /// <summary>
        /// Thickness of the gauge's outline in pixels; none when 0.
        /// </summary>
        public float GaugeContourSize { get; set; } = 4;

        public Color TextColor { get; set; } = new Color(20, 20, 20);
        public float TextSize { get; set; } = 20;

        protected override void Draw(SinglePrecisionScreen screen) =>
            DrawWheel(screen, Math.Min(screen.Width, screen.Height) / 2);

        /// <summary>
        /// Draws the gauge, its outline included, inside the given radius about the middle of the
        /// screen, then the arrow and the distance on it.
        /// </summary>
        protected void DrawWheel(SinglePrecisionScreen screen, float outerRadius)
        {
            var center = new Point2D(screen.Width / 2, screen.Height / 2);
            float contour = Math.Max(0, GaugeContourSize), radius = Math.Max(0, outerRadius - contour / 2);
            screen.FillCircle(center, radius, GaugeColor);
            if (contour > 0)
                screen.DrawCircle(center, radius, GaugeContourColor, contour);

            // An arrow pointing up from a third of the radius to near the rim, turned to the heading.
            var arrow = new[] { (0f, -0.92f), (0.3f, -0.55f), (0.1f, -0.55f), (0.1f, -0.3f), (-0.1f, -0.3f), (-0.1f, -0.55f), (-0.3f, -0.55f) }
                .Select(p => new Point2D(p.Item1 * radius, p.Item2 * radius)).ToArray();
            screen.Save();
            screen.Translate(center.X, center.Y);
            screen.Rotate((float)Heading.Value);
            screen.FillPolygon(arrow, ArrowColor);
            if (ArrowContourSize > 0)
                screen.DrawPolyline(arrow, ArrowContourColor, ArrowContourSize, true);
            screen.Restore();

            screen.DrawText($"{Distance:0.0}", new Point2D(center.X, center.Y + TextSize * 0.35f), TextSize, TextColor);
        }
    }
}
