/*
 * Draws an attitude indicator. The public Draw first paints the dial, horizon and pitch scale on a
 * double precision screen, then hands over to the base draw, whose single precision screen gets
 * the fixed centre mark and the roll text. Both passes size themselves from the same Radius, so
 * the marks stay centred on the dial. Pitch moves the horizon by a scale chosen so that MaxPitch
 * lands on the dial's rim, and Roll turns the horizon about the centre.
 */
using System;
using System.Linq;
using Solribex.Drawing.Application.Screens.DoublePrecision;
using Solribex.Drawing.Application.Screens.SinglePrecision;
using Solribex.Drawing.Presentation;
using Solribex.Mathematics.Model.Dimensions.PlaneAngle;
using Solribex.Mathematics.Model.Drawing;
using Solribex.Mathematics.Model.Geometry.DoublePrecision;
using SinglePoint = Solribex.Mathematics.Model.Geometry.SinglePrecision.Point2D;

namespace Solribex.Presentation.View.Components
{
    /// <summary>
    /// An attitude indicator: a round dial of CountEdge edges holding the sky above and the ground
    /// below a horizon that moves with Pitch (MaxPitch reaches the edge of the dial) and tilts with
    /// Roll, a pitch scale, a centre mark and the roll angle as text. The dial and the horizon are
    /// drawn on the double precision screen, the fixed marks on the single precision one.
    /// </summary>
    public class AirHorizon : SinglePrecisionComponent
    {
        private readonly DoublePrecisionScreenFactory doublePrecisionScreenFactory;

        public AirHorizon(SinglePrecisionScreenFactory singlePrecisionScreenFactory, DoublePrecisionScreenFactory doublePrecisionScreenFactory,
            Color colorCenter, Color colorSky, Color colorEarth, Color colorContour) : base(singlePrecisionScreenFactory)
        {
            this.doublePrecisionScreenFactory = doublePrecisionScreenFactory;
            ColorCenter = colorCenter;
            ColorSky = colorSky;
            ColorEarth = colorEarth;
            ColorContour = colorContour;
        }

        public ArcDegree MaxPitch { get; set; } = new ArcDegree(45);
        public ArcDegree Pitch { get; set; } = ArcDegree.Zero;
        public ArcDegree Roll { get; set; } = ArcDegree.Zero;

        /// <summary>
        /// Marks of the pitch scale on each side of the horizon, evenly up to MaxPitch.
        /// </summary>
        public int NumPitchEdge { get; set; } = 3;

        /// <summary>
        /// Edges of the polygon that draws the round dial.
        /// </summary>
        public int CountEdge { get; set; } = 48;

        public bool ShowPitch { get; set; } = true;
        public bool ShowRollText { get; set; } = true;
        public Color ColorCenter { get; set; }
        public Color ColorSky { get; set; }
        public Color ColorEarth { get; set; }
        public Color ColorContour { get; set; }

        /// <summary>
        /// The dial is drawn before the base call so that whatever the base draws lands on top of
        /// it.
        /// </summary>
        public override void Draw(object surface, float width, float height)
        {
            DrawDial(doublePrecisionScreenFactory.CreateScreen(surface, width, height));
            base.Draw(surface, width, height);
        }

        protected override void Draw(SinglePrecisionScreen screen)
        {
            // The wings leave a gap from wing/3 to either side of the centre for the dot. Their
            // thickness is at least 2 pixels.
            float cx = screen.Width / 2, cy = screen.Height / 2, radius = Radius(screen.Width, screen.Height);
            float wing = radius * 0.35f, thickness = Math.Max(2, radius * 0.03f);
            screen.DrawLine(new SinglePoint(cx - wing, cy), new SinglePoint(cx - wing / 3, cy), ColorCenter, thickness);
            screen.DrawLine(new SinglePoint(cx + wing / 3, cy), new SinglePoint(cx + wing, cy), ColorCenter, thickness);
            screen.FillCircle(new SinglePoint(cx, cy), thickness * 1.5f, ColorCenter);
            if (ShowRollText)
                screen.DrawText($"{Roll.Value:0}°", new SinglePoint(cx, cy + radius * 0.75f), radius * 0.2f, ColorContour);
        }

        private void DrawDial(DoublePrecisionScreen screen)
        {
            double cx = screen.Width / 2, cy = screen.Height / 2, radius = Radius((float)screen.Width, (float)screen.Height);
            // Fewer than 3 edges would not make a polygon to clip to, so the count is raised to 3.
            int edges = Math.Max(3, CountEdge);
            var dial = Enumerable.Range(0, edges).Select(k => 2 * Math.PI * k / edges)
                .Select(a => new Point2D(cx + radius * Math.Cos(a), cy + radius * Math.Sin(a))).ToArray();
            // The pixels per degree become 0 when MaxPitch is 0, which avoids dividing by zero and
            // keeps the horizon through the centre. For example, with radius 100 and MaxPitch 45,
            // a pitch of 9 places the horizon 9 × 100 / 45 = 20 pixels from the centre.
            double pixelsPerDegree = MaxPitch.Value == 0 ? 0 : radius / Math.Abs(MaxPitch.Value);
            // The sky and ground boxes reach 3 radii to each side, so they still cover the clipped
            // dial after the rotation turns them.
            double horizon = Pitch.Value * pixelsPerDegree, extent = radius * 3;

            // Save and Restore confine the clip, translation and rotation to the inside of the
            // dial. Because of this, the outline drawn afterwards is neither clipped nor rotated.
            screen.Save();
            screen.ClipPolygon(dial);
            screen.Translate(cx, cy);
            screen.Rotate(-Roll.Value);
            screen.FillPolygon(Box(-extent, horizon), ColorSky);
            screen.FillPolygon(Box(horizon, extent), ColorEarth);
            screen.DrawLine(new Point2D(-extent, horizon), new Point2D(extent, horizon), ColorContour, 2);
            if (ShowPitch && NumPitchEdge > 0)
            {
                // The k-th mark lies k steps from the horizon, so the last mark sits one radius
                // away, at MaxPitch. With 3 marks and a MaxPitch of 45, they fall at 15, 30 and 45
                // degrees.
                double step = radius / NumPitchEdge;
                for (int k = 1; k <= NumPitchEdge; k++)
                {
                    // Even-numbered marks are twice as long as odd-numbered ones.
                    double half = radius * (k % 2 == 0 ? 0.3 : 0.15);
                    foreach (var y in new[] { horizon - k * step, horizon + k * step })
                        screen.DrawLine(new Point2D(-half, y), new Point2D(half, y), ColorContour, 2);
                }
            }
            screen.Restore();
            screen.DrawPolyline(dial, ColorContour, Math.Max(2, (float)radius * 0.04f), true);

            Point2D[] Box(double top, double bottom) => new[]
            {
                new Point2D(-extent, top), new Point2D(extent, top), new Point2D(extent, bottom), new Point2D(-extent, bottom)
            };
        }

        /// <summary>
        /// The radius is 92% of half the shorter side, which leaves room for the outline. For a 200
        /// by 100 area it comes to 46.
        /// </summary>
        private static float Radius(float width, float height) => Math.Min(width, height) / 2 * 0.92f;
    }
}
