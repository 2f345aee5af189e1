using System;
using Solribex.Drawing.Application.Screens.SinglePrecision;
using Solribex.Mathematics.Model.Drawing;
using Solribex.Mathematics.Model.Geometry.SinglePrecision;

namespace Solribex.Presentation.View.Components
{
    /// <summary>
    /// The ArrowWheel on a BackColor background, with the compass letters N, E, S and W around its
    /// ring.
    /// </summary>
    public class BigArrowWheel : ArrowWheel
    {
        private static readonly string[] Letters = { "N", "E", "S", "W" };

        public BigArrowWheel(SinglePrecisionScreenFactory screenFactory) : base(screenFactory)
        {
        }

        public Color BackColor { get; set; } = new Color(40, 40, 40);
        public Color CompassTextColor { get; set; } = new Color(255, 255, 255);
        public float CompassTextSize { get; set; } = 20;

        protected override void Draw(SinglePrecisionScreen screen)
        {
            screen.FillRectangle(new Rectangle2D(0, 0, screen.Width, screen.Height), BackColor);

            // The letters sit on a circle between the wheel and the edge of the screen.
            float size = Math.Max(0, CompassTextSize), letterRadius = Math.Min(screen.Width, screen.Height) / 2 - size * 0.75f;
            DrawWheel(screen, letterRadius - size * 0.75f);
            for (int k = 0; k < Letters.Length; k++)
            {
                double angle = k * Math.PI / 2;
                var position = new Point2D(screen.Width / 2 + letterRadius * (float)Math.Sin(angle),
                    screen.Height / 2 - letterRadius * (float)Math.Cos(angle) + size * 0.35f);
                screen.DrawText(Letters[k], position, size, CompassTextColor);
            }
        }
    }
}
