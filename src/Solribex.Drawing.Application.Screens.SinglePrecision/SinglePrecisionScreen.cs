using System.Collections.Generic;
using Solribex.Mathematics.Model.Drawing;
using Solribex.Mathematics.Model.Geometry.SinglePrecision;

namespace Solribex.Drawing.Application.Screens.SinglePrecision
{
    /// <summary>
    /// A drawing surface in single precision coordinates: x to the right, y downwards, in pixels.
    /// Transformations (Translate, Rotate, Scale) apply to everything drawn after them until the
    /// matching Restore.
    /// </summary>
    public abstract class SinglePrecisionScreen
    {
        protected SinglePrecisionScreen(float width, float height)
        {
            Width = width;
            Height = height;
        }

        public float Width { get; }
        public float Height { get; }

        public abstract void Clear(Color color);

        public abstract void DrawLine(Point2D from, Point2D to, Color color, float thickness);

        /// <summary>
        /// Draws the outline through the points, joining the last to the first when closed.
        /// </summary>
        public abstract void DrawPolyline(IEnumerable<Point2D> points, Color color, float thickness, bool closed);

        public abstract void FillPolygon(IEnumerable<Point2D> points, Color color);

        public abstract void DrawCircle(Point2D center, float radius, Color color, float thickness);

        public abstract void FillCircle(Point2D center, float radius, Color color);

        /// <summary>
        /// Draws an arc of the circle, from startAngle clockwise through sweepAngle, in degrees;
        /// 0 points to the right.
        /// </summary>
        public abstract void DrawArc(Point2D center, float radius, float startAngle, float sweepAngle, Color color, float thickness);

        public abstract void FillRectangle(Rectangle2D rectangle, Color color);

        /// <summary>
        /// Writes the text with its baseline at position.Y, centred on position.X unless told
        /// otherwise.
        /// </summary>
        public abstract void DrawText(string text, Point2D position, float size, Color color, TextAlignment alignment = TextAlignment.Center);

        public abstract void DrawImage(ImageWrapper image, Rectangle2D destination);

        public abstract void Save();

        public abstract void Restore();

        public abstract void Translate(float dx, float dy);

        /// <summary>
        /// Rotates clockwise by the angle in degrees about the current origin.
        /// </summary>
        public abstract void Rotate(float degrees);

        public abstract void Scale(float sx, float sy);

        /// <summary>
        /// Limits what is drawn next to the inside of the polygon.
        /// </summary>
        public abstract void ClipPolygon(IEnumerable<Point2D> points);
    }
}
