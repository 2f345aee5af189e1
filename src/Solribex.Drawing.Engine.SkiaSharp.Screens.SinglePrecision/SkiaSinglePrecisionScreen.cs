/*
 * Carries out each call of the single precision screen on an SKCanvas. Every drawing call builds
 * its own SKPaint, and an SKPath where needed, draws with it and disposes it, so no paint settings
 * carry from one call to the next. Transformations, Save, Restore and clipping go straight to the
 * canvas, so they share its state stack: each Restore has to match an earlier Save. Colours pass
 * through ToColor, and images must be SkiaImage objects.
 */
using System.Collections.Generic;
using System.Linq;
using SkiaSharp;
using Solribex.Drawing.Application;
using Solribex.Drawing.Application.Screens.SinglePrecision;
using Solribex.Mathematics.Model.Drawing;
using Solribex.Mathematics.Model.Geometry.SinglePrecision;

namespace Solribex.Drawing.Engine.SkiaSharp.Screens.SinglePrecision
{
    /// <summary>
    /// A single precision screen that paints on an SKCanvas.
    /// </summary>
    public class SkiaSinglePrecisionScreen : SinglePrecisionScreen
    {
        /// <summary>
        /// Not owned here: this class never disposes it, and its matrix and clip are shared with
        /// anything else that draws on the same canvas.
        /// </summary>
        private readonly SKCanvas canvas;

        public SkiaSinglePrecisionScreen(SKCanvas canvas, float width, float height) : base(width, height)
        {
            this.canvas = canvas;
        }

        public override void Clear(Color color) => canvas.Clear(color.ToColor());

        public override void DrawLine(Point2D from, Point2D to, Color color, float thickness)
        {
            using (var paint = Stroke(color, thickness))
                canvas.DrawLine(from.X, from.Y, to.X, to.Y, paint);
        }

        public override void DrawPolyline(IEnumerable<Point2D> points, Color color, float thickness, bool closed)
        {
            using (var path = Path(points, closed))
            using (var paint = Stroke(color, thickness))
                canvas.DrawPath(path, paint);
        }

        public override void FillPolygon(IEnumerable<Point2D> points, Color color)
        {
            using (var path = Path(points, true))
            using (var paint = Fill(color))
                canvas.DrawPath(path, paint);
        }

        public override void DrawCircle(Point2D center, float radius, Color color, float thickness)
        {
            using (var paint = Stroke(color, thickness))
                canvas.DrawCircle(center.X, center.Y, radius, paint);
        }

        public override void FillCircle(Point2D center, float radius, Color color)
        {
            using (var paint = Fill(color))
                canvas.DrawCircle(center.X, center.Y, radius, paint);
        }

        public override void DrawArc(Point2D center, float radius, float startAngle, float sweepAngle, Color color, float thickness)
        {
            using (var path = new SKPath())
            using (var paint = Stroke(color, thickness))
            {
                // AddArc takes the bounding square of the circle. With y downwards, positive
                // angles turn clockwise: startAngle 270 with sweep 90 draws the quarter from the
                // top to the right.
                path.AddArc(new SKRect(center.X - radius, center.Y - radius, center.X + radius, center.Y + radius), startAngle, sweepAngle);
                canvas.DrawPath(path, paint);
            }
        }

        public override void FillRectangle(Rectangle2D rectangle, Color color)
        {
            // The rectangle's X, Y, Width and Height pass to the DrawRect overload that takes a
            // position and a size, not corners.
            using (var paint = Fill(color))
                canvas.DrawRect(rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height, paint);
        }

        public override void DrawText(string text, Point2D position, float size, Color color, TextAlignment alignment = TextAlignment.Center)
        {
            using (var paint = Fill(color))
            {
                paint.TextSize = size;
                // Any value other than Left or Right centres the text, including an enum value
                // outside the three that are declared.
                paint.TextAlign = alignment == TextAlignment.Left ? SKTextAlign.Left : alignment == TextAlignment.Right ? SKTextAlign.Right : SKTextAlign.Center;
                canvas.DrawText(text, position.X, position.Y, paint);
            }
        }

        public override void DrawImage(ImageWrapper image, Rectangle2D destination)
        {
            // The cast throws for any image that is not a SkiaImage. The destination becomes
            // corners: X 10, Y 20, Width 30, Height 40 gives left 10, top 20, right 40, bottom 60.
            // Medium filtering smooths the image when it is scaled.
            using (var paint = new SKPaint { FilterQuality = SKFilterQuality.Medium })
                canvas.DrawImage(((SkiaImage)image).Image, new SKRect(destination.X, destination.Y, destination.X + destination.Width, destination.Y + destination.Height), paint);
        }

        /// <summary>
        /// DoublePrecisionScreen pushes its own matrix on each Save and pops it on Restore, so its
        /// stack stays in step with the canvas's.
        /// </summary>
        public override void Save() => canvas.Save();

        public override void Restore() => canvas.Restore();

        public override void Translate(float dx, float dy) => canvas.Translate(dx, dy);

        /// <summary>
        /// Positive degrees turn clockwise because y points downwards.
        /// </summary>
        public override void Rotate(float degrees) => canvas.RotateDegrees(degrees);

        public override void Scale(float sx, float sy) => canvas.Scale(sx, sy);

        public override void ClipPolygon(IEnumerable<Point2D> points)
        {
            // Intersect only narrows the current clip, and antialiasing softens its edge; only a
            // Restore to an earlier Save widens the clip again.
            using (var path = Path(points, true))
                canvas.ClipPath(path, SKClipOperation.Intersect, true);
        }

        /// <summary>
        /// Antialiased outline; Skia draws a thickness of 0 as a one-pixel hairline.
        /// </summary>
        private static SKPaint Stroke(Color color, float thickness) =>
            new SKPaint { Color = color.ToColor(), Style = SKPaintStyle.Stroke, StrokeWidth = thickness, IsAntialias = true };

        private static SKPaint Fill(Color color) =>
            new SKPaint { Color = color.ToColor(), Style = SKPaintStyle.Fill, IsAntialias = true };

        private static SKPath Path(IEnumerable<Point2D> points, bool closed)
        {
            var path = new SKPath();
            // ToArray runs the enumerable exactly once here, including any lazy Select that
            // transforms the points; the closed flag joins the last point to the first.
            path.AddPoly(points.Select(p => new SKPoint(p.X, p.Y)).ToArray(), closed);
            return path;
        }
    }
}
