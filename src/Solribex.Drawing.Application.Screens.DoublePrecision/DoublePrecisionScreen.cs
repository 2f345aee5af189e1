using System;
using System.Collections.Generic;
using System.Linq;
using Solribex.Drawing.Application.Screens.SinglePrecision;
using Solribex.Mathematics.Model.Drawing;
using Solribex.Mathematics.Model.Geometry.DoublePrecision;
using SinglePoint = Solribex.Mathematics.Model.Geometry.SinglePrecision.Point2D;
using SingleRectangle = Solribex.Mathematics.Model.Geometry.SinglePrecision.Rectangle2D;

namespace Solribex.Drawing.Application.Screens.DoublePrecision
{
    /// <summary>
    /// A drawing surface in double precision coordinates, such as metres on a map. Its
    /// transformations are kept in double precision, and a point is narrowed to the pixels of the
    /// single precision screen beneath only once it has been transformed, so that large world
    /// coordinates keep their precision. Lengths (radii, thicknesses, text sizes) are given in
    /// pixels; text and images stay upright whatever the rotation.
    /// </summary>
    public class DoublePrecisionScreen
    {
        private readonly SinglePrecisionScreen screen;
        private readonly Stack<double[]> saved = new Stack<double[]>();

        // The affine transformation x' = m[0]x + m[2]y + m[4], y' = m[1]x + m[3]y + m[5].
        private double[] m = { 1, 0, 0, 1, 0, 0 };

        public DoublePrecisionScreen(SinglePrecisionScreen screen) : this(screen, screen.Width, screen.Height)
        {
        }

        /// <summary>
        /// A screen width by height pixels of its own, for a single precision screen that is scaled
        /// to fit them onto its surface.
        /// </summary>
        public DoublePrecisionScreen(SinglePrecisionScreen screen, double width, double height)
        {
            this.screen = screen;
            Width = width;
            Height = height;
        }

        public double Width { get; }
        public double Height { get; }

        public void Clear(Color color) => screen.Clear(color);

        public void DrawLine(Point2D from, Point2D to, Color color, float thickness) =>
            screen.DrawLine(Transform(from), Transform(to), color, thickness);

        public void DrawPolyline(IEnumerable<Point2D> points, Color color, float thickness, bool closed) =>
            screen.DrawPolyline(points.Select(Transform), color, thickness, closed);

        public void FillPolygon(IEnumerable<Point2D> points, Color color) =>
            screen.FillPolygon(points.Select(Transform), color);

        public void DrawCircle(Point2D center, float radius, Color color, float thickness) =>
            screen.DrawCircle(Transform(center), radius, color, thickness);

        public void FillCircle(Point2D center, float radius, Color color) =>
            screen.FillCircle(Transform(center), radius, color);

        public void DrawText(string text, Point2D position, float size, Color color, TextAlignment alignment = TextAlignment.Center) =>
            screen.DrawText(text, Transform(position), size, color, alignment);

        /// <summary>
        /// Draws the image centred on the point, at its size in pixels.
        /// </summary>
        public void DrawImage(ImageWrapper image, Point2D center, float width, float height) =>
            DrawImage(image, center, new SingleRectangle(-width / 2, -height / 2, width, height));

        /// <summary>
        /// Draws the image into the rectangle, in pixels from where the point lands.
        /// </summary>
        public void DrawImage(ImageWrapper image, Point2D point, SingleRectangle area)
        {
            var at = Transform(point);
            screen.DrawImage(image, new SingleRectangle(at.X + area.X, at.Y + area.Y, area.Width, area.Height));
        }

        public void ClipPolygon(IEnumerable<Point2D> points) => screen.ClipPolygon(points.Select(Transform));

        public void Save()
        {
            saved.Push((double[])m.Clone());
            screen.Save();
        }

        public void Restore()
        {
            m = saved.Pop();
            screen.Restore();
        }

        public void Translate(double dx, double dy)
        {
            m[4] += m[0] * dx + m[2] * dy;
            m[5] += m[1] * dx + m[3] * dy;
        }

        /// <summary>
        /// Rotates clockwise on the screen by the angle in degrees about the current origin.
        /// </summary>
        public void Rotate(double degrees)
        {
            double radians = degrees * Math.PI / 180.0, cos = Math.Cos(radians), sin = Math.Sin(radians);
            m = new[] { m[0] * cos + m[2] * sin, m[1] * cos + m[3] * sin, m[2] * cos - m[0] * sin, m[3] * cos - m[1] * sin, m[4], m[5] };
        }

        public void Scale(double sx, double sy)
        {
            m[0] *= sx;
            m[1] *= sx;
            m[2] *= sy;
            m[3] *= sy;
        }

        /// <summary>
        /// How many pixels a length along x in the current coordinates (such as metres on a map)
        /// comes to.
        /// </summary>
        public float ToPixels(double length) => (float)(length * Math.Sqrt(m[0] * m[0] + m[1] * m[1]));

        /// <summary>
        /// The point in the current coordinates that lands at the pixel of the surface beneath (the
        /// pixels of a screen of its own size being scaled onto it, as made).
        /// </summary>
        public Point2D ToCoordinates(float x, float y)
        {
            double px = x * Width / screen.Width - m[4], py = y * Height / screen.Height - m[5], det = m[0] * m[3] - m[1] * m[2];
            return new Point2D((m[3] * px - m[2] * py) / det, (m[0] * py - m[1] * px) / det);
        }

        /// <summary>
        /// Where the point lands on the screen, in pixels.
        /// </summary>
        public SinglePoint Transform(Point2D point) =>
            new SinglePoint((float)(m[0] * point.X + m[2] * point.Y + m[4]), (float)(m[1] * point.X + m[3] * point.Y + m[5]));
    }
}
