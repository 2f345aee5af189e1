using System;
using Solribex.Drawing.Application.Screens.DoublePrecision;
using Solribex.Mathematics.Model.Drawing;
using Solribex.Mathematics.Model.Geometry.DoublePrecision;

namespace Solribex.Presentation.View.Components.Maps
{
    /// <summary>
    /// Lines north-south and east-west every so many metres over the ground that a map shows, as
    /// thick as set in metres but at least a pixel.
    /// </summary>
    public class MapGrid
    {
        /// <summary>
        /// The most lines drawn across either side of the ground shown; past it, zoomed out, the
        /// grid keeps every second line, then every fourth, and so on.
        /// </summary>
        public const int MaxLines = 100;

        private readonly double cellWidth, cellHeight, thickness;

        /// <param name="spacing">Metres between the lines.</param>
        public MapGrid(double spacing) : this(spacing, spacing, 0)
        {
        }

        /// <param name="cellWidth">Metres between the north-south lines; 0 for none.</param>
        /// <param name="cellHeight">Metres between the east-west lines; 0 for none.</param>
        /// <param name="thickness">The lines' thickness in metres.</param>
        public MapGrid(double cellWidth, double cellHeight, double thickness)
        {
            this.cellWidth = cellWidth;
            this.cellHeight = cellHeight;
            this.thickness = thickness;
        }

        public Color GridColor { get; set; } = new Color(70, 70, 70);

        /// <summary>
        /// Draws the lines that cross the ground between the south-west corner min and the
        /// north-east corner max, on a screen set to draw in metres.
        /// </summary>
        public void Draw(DoublePrecisionScreen screen, Point2D min, Point2D max)
        {
            double stepX = cellWidth, stepY = cellHeight;
            while ((stepX > 0 && (max.X - min.X) / stepX > MaxLines) || (stepY > 0 && (max.Y - min.Y) / stepY > MaxLines))
            {
                stepX *= 2;
                stepY *= 2;
            }
            float pixels = Math.Max(1, screen.ToPixels(thickness));
            for (double x = Math.Ceiling(min.X / stepX) * stepX; stepX > 0 && x <= max.X; x += stepX)
                screen.DrawLine(new Point2D(x, min.Y), new Point2D(x, max.Y), GridColor, pixels);
            for (double y = Math.Ceiling(min.Y / stepY) * stepY; stepY > 0 && y <= max.Y; y += stepY)
                screen.DrawLine(new Point2D(min.X, y), new Point2D(max.X, y), GridColor, pixels);
        }
    }
}
