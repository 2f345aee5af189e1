using System;
using Solribex.Drawing.Application.Screens.DoublePrecision;
using Solribex.Mathematics.Model.Drawing;
using Solribex.Mathematics.Model.Geometry.DoublePrecision;

namespace Solribex.Presentation.View.Components.Maps
{
    /// <summary>
    /// Lines north-south and east-west every so many metres over the ground that a map shows.
    /// </summary>
    public class MapGrid
    {
        /// <summary>
        /// The most lines drawn across the longer side of the ground shown; past it, zoomed out,
        /// the grid keeps every second line, then every fourth, and so on.
        /// </summary>
        public const int MaxLines = 100;

        private readonly double spacing;

        /// <param name="spacing">Metres between the lines.</param>
        public MapGrid(double spacing)
        {
            this.spacing = spacing;
        }

        public Color GridColor { get; set; } = new Color(70, 70, 70);

        /// <summary>
        /// Draws the lines that cross the ground between the south-west corner min and the
        /// north-east corner max, on a screen set to draw in metres.
        /// </summary>
        public void Draw(DoublePrecisionScreen screen, Point2D min, Point2D max)
        {
            double step = spacing;
            while (Math.Max(max.X - min.X, max.Y - min.Y) / step > MaxLines) step *= 2;
            for (double x = Math.Ceiling(min.X / step) * step; x <= max.X; x += step)
                screen.DrawLine(new Point2D(x, min.Y), new Point2D(x, max.Y), GridColor, 1);
            for (double y = Math.Ceiling(min.Y / step) * step; y <= max.Y; y += step)
                screen.DrawLine(new Point2D(min.X, y), new Point2D(max.X, y), GridColor, 1);
        }
    }
}
